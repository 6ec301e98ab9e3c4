/*
 * Category model: an integer key and a display name.
 */
namespace Shop.Shared.Models
{
    public class Category
    {
        public int CategoryId { get; set; }
        public string CategoryName { get; set; }
    }
}
