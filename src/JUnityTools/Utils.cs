namespace JUnityTools
{
    public static class Utils
    {
        /// <summary>
        /// The remainder in 0..Modulo-1, for negative values too.
        /// </summary>
        public static int PositiveModulo(int Value, int Modulo)
        {
            return (Value % Modulo + Modulo) % Modulo;
        }
    }
}
