/*
 * Model with an integer key and a string Name.
 */
namespace Shop.Shared.Models
{
    public class ValidationRule
    {
        public int ValidationRuleId { get; set; }
        public string Name { get; set; }
    }
}
