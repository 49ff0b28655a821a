/*
 * Observable list of virtual folders; adds, removes and resets notify bound listeners.
 */
using System.Collections.ObjectModel;

namespace Summonizer.Model
{
    class VirtualFolderCollection: ObservableCollection<VirtualFolder>
    {
    }
}
