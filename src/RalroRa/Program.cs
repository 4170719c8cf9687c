using log4net.Config;

namespace RalroRa
{
    /// <summary>
    /// Checks the stored inventory of each model named on the command line, logging to the console.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            BasicConfigurator.Configure();

            foreach (string model in args)
            {
                InventoryChecker.Check(model);
            }
        }
    }
}
