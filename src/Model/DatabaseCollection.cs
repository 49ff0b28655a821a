/*
 * An ObservableCollection of VirtualDJ_Database roots that notifies listeners when items change.
 */
using System.Collections.ObjectModel;

namespace Summonizer.Model
{
    class DatabaseCollection : ObservableCollection<VirtualDJ_Database>
    {
    }
}
