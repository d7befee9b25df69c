namespace ZenleTor
{
    /// <summary>
    /// One entered sieve point of the feed definition form: size X (mm) and cumulative passing Y.
    /// </summary>
    public class DataXY
    {
        public double X;
        public double Y;

        public DataXY(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>
    /// Where the feed definition form takes its size distribution from; one above the stream's
    /// ePSDOrigin (see JALTELINFeedDefinitionForm.ApplyParticleSizeDistributions).
    /// </summary>
    public enum eFeedPSDDefinition : short
    {
        None = 0,
        Equation = 1,
        UserData = 2,
        DataBase = 3
    }
}
