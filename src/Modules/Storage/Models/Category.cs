/*
 * A named category whose get-only observable collection holds its identifiers.
 */
using System.Collections.ObjectModel;

namespace Arawn.Modules.Storage.Models
{
    public class Category
    {
        public string Name { get; set; }
        public ObservableCollection<Identifier> Identifiers { get; } = new ObservableCollection<Identifier>();
    }
}
