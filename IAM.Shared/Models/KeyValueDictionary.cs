/*
 * A plain mutable pair of Key and Value strings, with no checks on either.
 */
namespace IAM.Shared.Models;

public class KeyValueDictionary
{
    public string Key { get; set; }
    public string Value { get; set; }
}
