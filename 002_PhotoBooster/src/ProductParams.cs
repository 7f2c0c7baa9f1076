/*
 * Holds compile-time constants: the product's name, ID, key, key version and key ID, plus three
 * named strings; nothing here runs.
 */
using Microsoft.Win32;

public class ProductParams
{
    public const string ProductName = "SuperEasy Photo Booster";
    public const string ProductID = "0008";
    public const string ProductKey = "PRODUCT_KEY_PLACEHOLDER";
    public const string ProductKeyVersion = "A";
    public const string ProductKeyID = "SEPB";

    public const string RandomString1 = "MicroDriver";
    public const string RandomString2 = "Berlin NewYork Tokio";
    public const string RandomString3 = "System Report";
}
