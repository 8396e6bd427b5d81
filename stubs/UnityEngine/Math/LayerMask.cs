// Stand-in for Unity's UnityEngine.LayerMask (a bit set of layers).
namespace UnityEngine
{
    public partial struct LayerMask
    {
        private int m_iMask;

        public int value { get { return m_iMask; } set { m_iMask = value; } }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask oMask = new LayerMask();
            oMask.m_iMask = intVal;
            return oMask;
        }

        public static implicit operator int(LayerMask mask) { return mask.m_iMask; }
    }
}
