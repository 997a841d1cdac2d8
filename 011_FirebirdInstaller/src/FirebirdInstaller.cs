/*
 * Hooks the Firebird setup into installutil. RunInstaller(true) makes the tool find this class,
 * Install runs InstallFirebird, and both Uninstall and Rollback run UninstallFirebird, ignoring
 * its result.
 */
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;

namespace FirebirdInstaller
{
    [RunInstaller(true)]
    public class FirebirdInstaller : Installer
    {
        public FirebirdInstaller()
        {
        }

        /// <summary>
        /// Mono's installutil /u raises BeforeUninstall and then calls Install, not Uninstall.
        /// </summary>
        private bool uninstalling = false;

        /// <summary>
        /// Sets the flag that lets a later Install call act as an uninstall.
        /// </summary>
        protected override void OnBeforeUninstall(System.Collections.IDictionary savedState)
        {
            base.OnBeforeUninstall(savedState);
            uninstalling = true;
        }

        /// <summary>
        /// Called when the step of the custom installation occurs
        /// </summary>
        public override void Install(System.Collections.IDictionary stateSaver)
        {
            // Under Mono, the Install call that follows BeforeUninstall is redirected here.
            // Without this check, installutil /u would reinstall Firebird.
            if (uninstalling)
            {
                Uninstall(stateSaver);
                return;
            }
            base.Install(stateSaver);
            FirebirdInstallUtil.InstallFirebird();
        }

        public override void Uninstall(System.Collections.IDictionary savedState)
        {
            base.Uninstall(savedState);
            // The bool result is ignored, so a failed Firebird removal never fails the uninstall.
            FirebirdInstallUtil.UninstallFirebird();
        }

        public override void Rollback(System.Collections.IDictionary savedState)
        {
            base.Rollback(savedState);
            FirebirdInstallUtil.UninstallFirebird();
        }

    }
}
