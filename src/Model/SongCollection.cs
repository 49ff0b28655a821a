/*
 * Song list that notifies listeners when items are added, removed, moved or cleared.
 */
using System.Collections.ObjectModel;

namespace Summonizer.Model
{
    class SongCollection : ObservableCollection<Song>
    {
    }
}
