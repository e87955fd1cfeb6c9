/*
 * Extends the settings class so its constructor attaches one handler that runs before any setting
 * changes and another that runs before saving.
 */
using System.ComponentModel;
using System.Configuration;

namespace SyroMex.Properties {
    
    internal sealed partial class Settings {
        
        public Settings() {
            this.SettingChanging += this.SettingChangingEventHandler;
            this.SettingsSaving += this.SettingsSavingEventHandler;
        }
        
        private void SettingChangingEventHandler(object sender, SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, CancelEventArgs e) {
        }
    }
}
