/*
 * Gives typed access to user-scoped values through ApplicationSettingsBase. Default is one
 * synchronized instance; a value not yet stored reads as its attribute default, EN or False.
 */
using System.Configuration;

namespace AlvoFen.Properties
{
    /// <summary>
    /// User settings, kept between runs by Save().
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("EN")]
        public string Language
        {
            get => (string)this[nameof(Language)];
            set => this[nameof(Language)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool slaptas
        {
            get => (bool)this[nameof(slaptas)];
            set => this[nameof(slaptas)] = value;
        }
    }
}
