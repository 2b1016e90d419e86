/*
 * Walks an ICoreObjectCollection by position. It reads Count and the indexer at each step, so it
 * always sees the collection's current contents.
 */
using System;
using System.Collections;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    public class CoreObjectCollectionEnumerator : IEnumerator
    {
        private readonly ICoreObjectCollection collection;
        private int index = -1;

        public CoreObjectCollectionEnumerator(ICoreObjectCollection collection)
        {
            this.collection = collection;
        }

        public object Current
        {
            get
            {
                if (this.index <= -1)
                {
                    throw new InvalidOperationException();
                }

                return this.collection[this.index];
            }
        }

        public bool MoveNext()
        {
            this.index++;
            if (this.index < this.collection.Count)
            {
                return true;
            }

            // After the last item the index returns to -1. Current then throws, and a further
            // MoveNext starts again from the first item.
            this.index = -1;
            return false;
        }

        public void Reset()
        {
            this.index = -1;
        }
    }
}
