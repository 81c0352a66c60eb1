/*
 * Carries one question's Guid id, its text and the given answer, all settable and unchecked.
 */
namespace IAM.Shared.Models;

public class QuestionAnswer
{
    public Guid QuestionId { get; set; }
    public string Question { get; set; }
    public string Answer { get; set; }
}
