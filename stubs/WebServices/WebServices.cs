// Stand-in for the host maker's sign-in web services: no sign-in service is reachable here, so
// Initialize always answers false and no user id is ever given.
namespace Autodesk.WebServices
{
    public class CWebServicesManager
    {
        public bool Initialize()
        {
            return false;
        }

        public void GetUserId(ref string userId)
        {
        }
    }
}
