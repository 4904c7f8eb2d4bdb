// Stand-in for the product's licence-protection check, which can't be had here: it tells
// whether the licensed VM Pro product is installed. It always answers false, so LIC (insurer)
// data stays hidden; no key, setting or parameter changes that.
namespace Bralerio.Shared.VMGold.MF
{
    /// <summary>
    /// Stand-in for the VM Pro licence check
    /// </summary>
    public class VMProProtectMI
    {
        /// <summary>
        /// Tells whether VM Pro is installed
        /// </summary>
        /// <param name="installedApps">The application's registration of installed products</param>
        /// <returns>Always false</returns>
        public bool IsVMProInstalled(byte[] installedApps)
        {
            return false;
        }
    }
}
