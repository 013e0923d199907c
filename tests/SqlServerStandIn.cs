/*
 * Starts one shared server on port 14330 the first time Start is called; tests run one at a time.
 */
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    public static class SqlServerStandIn
    {
        static SqlServerStandIn()
        {
            SqlServer.TdsServer.Start(14330, Directory.CreateTempSubdirectory().FullName);
        }

        /// <summary>
        /// Calling this makes the static constructor run; later calls do nothing.
        /// </summary>
        public static void Start()
        {
        }
    }
}
