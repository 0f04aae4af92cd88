// Stand-in for ClickOnce's ApplicationDeployment: the program here is never installed by ClickOnce,
// so it answers as .NET does for a program started any other way.
namespace System.Deployment.Application
{
    public sealed class ApplicationDeployment
    {
        private ApplicationDeployment() { }

        public static bool IsNetworkDeployed
        {
            get { return false; }
        }

        public static ApplicationDeployment CurrentDeployment
        {
            get { throw new InvalidOperationException("Application identity is not set."); }
        }

        public bool IsFirstRun
        {
            get { return false; }
        }

        // Never reached here (CurrentDeployment throws); with no deployment there is nothing newer.
        public UpdateCheckInfo CheckForUpdate()
        {
            return new UpdateCheckInfo();
        }

        public bool Update()
        {
            return false;
        }
    }

    public class UpdateCheckInfo
    {
        internal UpdateCheckInfo() { }

        public bool UpdateAvailable
        {
            get { return false; }
        }

        public Version AvailableVersion
        {
            get { return null; }
        }
    }
}
