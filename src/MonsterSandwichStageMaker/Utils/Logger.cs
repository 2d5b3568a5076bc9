/*
 * Lazily creates a single Logger that gathers text in one StringBuilder. Callers append with Write
 * or WriteLine, read everything back through ToString, and empty it with Clear.
 */
using System.Text;

namespace MonsterSandwichStageMaker.Utils
{
    /// <summary>
    /// Stage利用者 高速な文字列書き込み機能
    /// </summary>
    public class Logger
    {
        static Logger instance;
        StringBuilder sb;
        private Logger()
        {
            // Starts with room for 10000 characters, so early appends need no regrowth.
            sb = new StringBuilder(10000);
        }

        public static Logger GetInstance()
        {
            if (instance == null)
            {
                instance = new Logger();
            }
            return instance;
        }

        public void Write(string str)
        {
            sb.Append(str);
        }

        /// <summary>改行しながら文字列を書く</summary>
        public void WriteLine(string str = "") { sb.AppendLine(str); }


        public void Clear()
        {
            // Setting Length to zero empties the text but keeps the allocated buffer for reuse.
            sb.Length = 0;
        }


        /// <summary>
        /// 書き込み内容を文字列に変換して返す
        /// </summary>
        /// <returns>string 書き込んだ文字列</returns>
        public override string ToString()
        {
            return sb.ToString();
        }
    }
}
