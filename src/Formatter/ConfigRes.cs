/*
 * Builds registry key path strings from one company name: a root key, a BDS subkey beneath it, and
 * a Locales key.
 */
using Microsoft.Win32;

internal class ConfigRes {
    public static string CompanyName = "Branetec";
    public static string InstalledBaseVersion = "22.0";
    public static string RootCompanyRegKey = "\\Software\\" + CompanyName + "\\";
    public static string InstalledBaseRegKey = RootCompanyRegKey + "BDS" + "\\";
    public static string LocalesRegKey = "Software\\" + CompanyName+ "\\Locales";
}
