using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Utils.Ext
{
    public static class BlockingCollectionExt
    {
        /// <summary>
        /// Removes the first item equal to itemToRemove by taking items up to it and adding the
        /// others back. Re-adding is parallel, so their original order is not kept. Locking self
        /// only excludes callers that also lock it.
        /// </summary>
        public static bool Remove<T>(this BlockingCollection<T> self, T itemToRemove)
        {
            T item;
            List<T> movedItems;
            bool taken;
            lock (self)
            {
                movedItems = new List<T>();
                do
                {
                    taken = self.TryTake(out item);
                    if (!taken)
                        break; //We got to the end without finding
                    if (!item.Equals(itemToRemove))
                    {
                        //We ignore the item we want removed, but record the others to be restored
                        movedItems.Add(item);
                    }
                } while (!item.Equals(itemToRemove));
                //Restore the items we took out, also when none matched. We don't restore the target item since we want it removed.
                Parallel.ForEach(movedItems, t => self.Add(t));
            }
            return taken;
        }

        /// <summary>
        /// Items added while this runs are also taken as long as Count stays above zero.
        /// </summary>
        public static void Clear<T>(this BlockingCollection<T> blockingCollection)
        {
            if (blockingCollection == null)
            {
                throw new System.ArgumentNullException("Blocking collection is null");
            }

            while (blockingCollection.Count > 0)
            {
                T item;
                blockingCollection.TryTake(out item);
            }
        }
    }
}
