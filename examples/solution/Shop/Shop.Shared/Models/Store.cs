/*
 * Store model: an integer key, a name and two integer properties.
 */
namespace Shop.Shared.Models
{
    public class Store
    {
        public int StoreId { get; set; }
        public string Name { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
    }
}
