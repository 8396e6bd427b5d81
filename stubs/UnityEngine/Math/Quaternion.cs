// Stand-in for Unity's UnityEngine.Quaternion (rotations; Euler angles in degrees applied Z, then X, then Y).
using System;

namespace UnityEngine
{
    public partial struct Quaternion : IEquatable<Quaternion>
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        #region Euler
        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        }

        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        /// <summary>Degrees in [0, 360) such that Euler(eulerAngles) gives this rotation back.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                Quaternion q = Normalize(this);
                float fM12 = 2f * (q.y * q.z - q.w * q.x);
                float fM02 = 2f * (q.x * q.z + q.w * q.y);
                float fM22 = 1f - 2f * (q.x * q.x + q.y * q.y);
                float fM10 = 2f * (q.x * q.y + q.w * q.z);
                float fM11 = 1f - 2f * (q.x * q.x + q.z * q.z);
                float fCosX = Mathf.Sqrt(fM02 * fM02 + fM22 * fM22);
                float fX = Mathf.Atan2(-fM12, fCosX);
                float fY;
                float fZ;
                if (fCosX > 1e-6f)
                {
                    fY = Mathf.Atan2(fM02, fM22);
                    fZ = Mathf.Atan2(fM10, fM11);
                }
                else
                {
                    float fM00 = 1f - 2f * (q.y * q.y + q.z * q.z);
                    float fM20 = 2f * (q.x * q.z - q.w * q.y);
                    fY = Mathf.Atan2(-fM20, fM00);
                    fZ = 0f;
                }
                return new Vector3(Wrap360(fX * Mathf.Rad2Deg), Wrap360(fY * Mathf.Rad2Deg), Wrap360(fZ * Mathf.Rad2Deg));
            }
            set { this = Euler(value); }
        }

        private static float Wrap360(float fAngle)
        {
            fAngle = Mathf.Repeat(fAngle, 360f);
            return fAngle >= 360f ? 0f : fAngle;
        }
        #endregion

        #region Construction
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 vAxis = axis.normalized;
            float fHalf = angle * Mathf.Deg2Rad * 0.5f;
            float fSin = Mathf.Sin(fHalf);
            return new Quaternion(vAxis.x * fSin, vAxis.y * fSin, vAxis.z * fSin, Mathf.Cos(fHalf));
        }

        public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

        /// <summary>Rotation whose forward (z) is <paramref name="forward"/> and whose up is as near <paramref name="upwards"/> as it can be.</summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 vZ = forward.normalized;
            // A zero forward gives identity here with no message, where Unity also logs that the
            // look rotation viewing vector is zero.
            if (vZ.sqrMagnitude < 1e-10f)
            {
                return identity;
            }
            Vector3 vX = Vector3.Cross(upwards, vZ);
            if (vX.sqrMagnitude < 1e-10f)
            {
                return FromToRotation(Vector3.forward, vZ);
            }
            vX.Normalize();
            Vector3 vY = Vector3.Cross(vZ, vX);
            return FromBasis(vX, vY, vZ);
        }

        /// <summary>Quaternion of the rotation matrix whose columns are the three axes.</summary>
        private static Quaternion FromBasis(Vector3 vX, Vector3 vY, Vector3 vZ)
        {
            float fTrace = vX.x + vY.y + vZ.z;
            Quaternion q;
            if (fTrace > 0f)
            {
                float fS = Mathf.Sqrt(fTrace + 1f) * 2f;
                q = new Quaternion((vY.z - vZ.y) / fS, (vZ.x - vX.z) / fS, (vX.y - vY.x) / fS, 0.25f * fS);
            }
            else if (vX.x > vY.y && vX.x > vZ.z)
            {
                float fS = Mathf.Sqrt(1f + vX.x - vY.y - vZ.z) * 2f;
                q = new Quaternion(0.25f * fS, (vY.x + vX.y) / fS, (vZ.x + vX.z) / fS, (vY.z - vZ.y) / fS);
            }
            else if (vY.y > vZ.z)
            {
                float fS = Mathf.Sqrt(1f + vY.y - vX.x - vZ.z) * 2f;
                q = new Quaternion((vY.x + vX.y) / fS, 0.25f * fS, (vZ.y + vY.z) / fS, (vZ.x - vX.z) / fS);
            }
            else
            {
                float fS = Mathf.Sqrt(1f + vZ.z - vX.x - vY.y) * 2f;
                q = new Quaternion((vZ.x + vX.z) / fS, (vZ.y + vY.z) / fS, 0.25f * fS, (vX.y - vY.x) / fS);
            }
            return Normalize(q);
        }

        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            Vector3 vFrom = fromDirection.normalized;
            Vector3 vTo = toDirection.normalized;
            float fDot = Vector3.Dot(vFrom, vTo);
            if (fDot < -0.999999f)
            {
                Vector3 vAxis = Vector3.Cross(Vector3.right, vFrom);
                if (vAxis.sqrMagnitude < 1e-6f)
                {
                    vAxis = Vector3.Cross(Vector3.up, vFrom);
                }
                return AngleAxis(180f, vAxis);
            }
            Vector3 vCross = Vector3.Cross(vFrom, vTo);
            return Normalize(new Quaternion(vCross.x, vCross.y, vCross.z, 1f + fDot));
        }
        #endregion

        #region Operations
        public static Quaternion Inverse(Quaternion rotation)
        {
            float fSqr = Dot(rotation, rotation);
            return fSqr > 0f ? new Quaternion(-rotation.x / fSqr, -rotation.y / fSqr, -rotation.z / fSqr, rotation.w / fSqr) : identity;
        }

        public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

        public static Quaternion Normalize(Quaternion q)
        {
            float fMag = Mathf.Sqrt(Dot(q, q));
            return fMag < Mathf.Epsilon ? identity : new Quaternion(q.x / fMag, q.y / fMag, q.z / fMag, q.w / fMag);
        }

        public Quaternion normalized { get { return Normalize(this); } }

        /// <summary>Angle in degrees between two rotations.</summary>
        public static float Angle(Quaternion a, Quaternion b)
        {
            // Both rotations are normalized first here, unlike Unity, which uses the raw dot: for
            // (0, 0, 0, 0.5) against identity Unity gives acos(0.5) × 2 = 120 degrees, this stub
            // 0.
            float fDot = Mathf.Min(Mathf.Abs(Dot(Normalize(a), Normalize(b))), 1f);
            return fDot > 0.999999f ? 0f : Mathf.Acos(fDot) * 2f * Mathf.Rad2Deg;
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) { return LerpUnclamped(a, b, Mathf.Clamp01(t)); }

        public static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            if (Dot(a, b) < 0f)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            }
            return Normalize(new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { return SlerpUnclamped(a, b, Mathf.Clamp01(t)); }

        public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            a = Normalize(a);
            b = Normalize(b);
            float fDot = Dot(a, b);
            if (fDot < 0f)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                fDot = -fDot;
            }
            if (fDot > 0.9995f)
            {
                return LerpUnclamped(a, b, t);
            }
            float fTheta = Mathf.Acos(fDot);
            float fSin = Mathf.Sin(fTheta);
            float fWa = Mathf.Sin((1f - t) * fTheta) / fSin;
            float fWb = Mathf.Sin(t * fTheta) / fSin;
            return new Quaternion(a.x * fWa + b.x * fWb, a.y * fWa + b.y * fWb, a.z * fWa + b.z * fWb, a.w * fWa + b.w * fWb);
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float fAngle = Angle(from, to);
            return fAngle == 0f ? to : SlerpUnclamped(from, to, Mathf.Min(1f, maxDegreesDelta / fAngle));
        }
        #endregion

        #region Operators
        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        /// <summary>Rotates the point by the rotation.</summary>
        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            Vector3 vQ = new Vector3(rotation.x, rotation.y, rotation.z);
            Vector3 vT = Vector3.Cross(vQ, point) * 2f;
            return point + vT * rotation.w + Vector3.Cross(vQ, vT);
        }

        public static bool operator ==(Quaternion lhs, Quaternion rhs) { return Dot(lhs, rhs) > 0.999999f; }
        public static bool operator !=(Quaternion lhs, Quaternion rhs) { return !(lhs == rhs); }
        #endregion

        #region Object
        /// <summary>
        /// Uses ==, so NaN components make a quaternion unequal to itself, unlike Unity, which
        /// compares with float.Equals per component.
        /// </summary>
        public bool Equals(Quaternion other) { return x == other.x && y == other.y && z == other.z && w == other.w; }
        public override bool Equals(object other) { return other is Quaternion && Equals((Quaternion)other); }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
        public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
        #endregion
    }
}
