/// <summary>
/// Play and Stop do nothing.
/// </summary>
public class Accelerometer
{
   public static void Play()
   {
   }

   public static void Stop()
   {
   }
}
