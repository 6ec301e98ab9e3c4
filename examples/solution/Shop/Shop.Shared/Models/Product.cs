/*
 * Product model; its virtual Category navigation goes with the CategoryId foreign key.
 */
namespace Shop.Shared.Models
{
    public class Product
    {
        public int ProductId { get; set; }
        public string Name { get; set; }
        public int Stock { get; set; }
        public int CategoryId { get; set; }

        public virtual Category Category { get; set; }
    }
}
