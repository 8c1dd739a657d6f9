/*
 * Holds four fixed-size flag arrays of lengths five, six, eight and four, all false after
 * construction.
 */
namespace DordeNex.Data
{
    public class ConvertData
    {
        public bool[] clue;
        public bool[] note;
        public bool[] handbook;
        public bool[] potion;

        public ConvertData()
        {
            clue = new bool[5];
            note = new bool[6];
            handbook = new bool[8];
            potion = new bool[4];
        }
    }
}
