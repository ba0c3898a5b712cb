/*
 * One message channel of the StoryBook: Set keeps a page, Process hands each kept page to the
 * readers subscribed to its type. A reader may subscribe or unsubscribe while it reads.
 */
using System;
using System.Collections.Generic;

namespace StorybookEventsNS
{
    // one event set on a chapter
    public interface IPage
    {
    }

    public class Chapter
    {
        private int _nID;
        private List<IPage> _Pages = new List<IPage>();
        private List<KeyValuePair<Type, Action<IPage>>> _Readers = new List<KeyValuePair<Type, Action<IPage>>>();

        public Chapter(int nID)
        {
            _nID = nID;
        }

        public void Subscribe<T>(IReader reader) where T : IPage
        {
            Subscribe<T>(reader.ReadPage);
        }

        public void Subscribe<T>(Action<IPage> handler) where T : IPage
        {
            _Readers.Add(new KeyValuePair<Type, Action<IPage>>(typeof(T), handler));
        }

        public void Unsubscribe<T>(IReader reader) where T : IPage
        {
            Unsubscribe<T>(reader.ReadPage);
        }

        public void Unsubscribe<T>(Action<IPage> handler) where T : IPage
        {
            _Readers.Remove(new KeyValuePair<Type, Action<IPage>>(typeof(T), handler));
        }

        public void Set(IPage page)
        {
            _Pages.Add(page);
        }

        // pages set meanwhile wait for the next Process
        public void Process()
        {
            List<IPage> pages = _Pages;
            _Pages = new List<IPage>();

            foreach (IPage page in pages)
            {
                foreach (KeyValuePair<Type, Action<IPage>> reader in _Readers.ToArray())
                {
                    if (reader.Key.IsInstanceOfType(page))
                        reader.Value(page);
                }
            }
        }
    }
}
