/*
 * Holds constant registry path segments for the company and application; the class has no methods.
 */
using Microsoft.Win32;

public class RegistryAccess
{
    public const string SoftwareKey = "Software";
    public const string CompanyName = "SuperEasy Software";
    public const string ApplicationName = "Photo Booster";
    public const string ProductVersionKey = "";
}
