/*
 * Keeps one process-wide registry of message channels (chapters), keyed by integer id and created
 * on first request. A string id is reduced to its GetHashCode value, so the string and int
 * overloads reach the same chapter for the same name. Process steps every chapter in turn.
 */
using StorybookEventsNS;
using System.Collections.Generic;
namespace StorybookEventsNS
{
    public class StoryBook
    {
        private Dictionary<int, Chapter> _Chapters;

        /// <summary>
        /// Private constructor plus the static Instance means all callers share one dictionary
        /// through the static methods.
        /// </summary>
        private StoryBook()
        {
            _Chapters = new Dictionary<int, Chapter>();
        }


        static StoryBook Instance = new StoryBook();


        private Chapter GetChapter(int nID)
        {
            // Lazy creation: nothing here ever removes a chapter, so once created it stays for the
            // life of the process.
            if (!_Chapters.ContainsKey(nID))
            {
                _Chapters.Add(nID, new Chapter(nID));
            }
            return _Chapters[nID];
        }

		/// <summary>
        /// Called by Game Loop
        /// </summary>
        public void Process_Internal()
        {
			// Chapter.Process must not request a new chapter, since adding to the dictionary
			// during this foreach throws.
			foreach(Chapter chapter in _Chapters.Values)
                chapter.Process();
        }


		/// <summary>
		/// Retrieves the chapter. Creates it if not present
		/// </summary>
		/// <param name="nID">Chapter Identifier</param>
		/// <returns></returns>
		static public Chapter Chapter(int nID)
        {
			return Instance.GetChapter(nID);
        }

		/// <summary>
		/// Message chanel to be used by all readers and broadcasters to
		/// communicate
		/// </summary>
		/// <param name="szID"></param>
		/// <returns></returns>
		static public Chapter Chapter(string szID)
		{
			// Example: Chapter("BlackFader") returns the same chapter as
			// Chapter(BlackFader.FadeHash), because FadeHash is computed from that same string.
			return Instance.GetChapter(szID.GetHashCode());
		}



		/// <summary>
		/// Meant to be called by game loop
		/// </summary>
		static public void Process()
        {
            Instance.Process_Internal();
        }
	}

    /// <summary>
    /// A reader listens to all events on the chapter
    /// </summary>
    public interface IReader
    {
        void ReadPage(IPage page);
    }
}
