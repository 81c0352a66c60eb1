/*
 * Holds an id and display text as two settable strings, with no validation.
 */
namespace IAM.Shared.Models;

public class LookupDictionary
{
    public string id { get; set; }
    public string text { get; set; }
}
