using System;
using System.Globalization;
using System.IO;

namespace ContamBase
{
    /// <summary>
    /// Reads the words and lines of a project file. Words are separated by blanks; with comments
    /// skipped, a line that starts with '!' and the rest of a line after a word that starts with
    /// '!' are passed over, and so are blank lines.
    /// </summary>
    public class clsBribemexReader
    {
        /// <summary>What a read takes from the file.</summary>
        public enum ReadTypes
        {
            /// <summary>the next word, on this line or the lines that follow</summary>
            nextword,
            /// <summary>the first word of the next line, dropping the rest of this one</summary>
            firstwordnextline,
            /// <summary>the whole next line, as it stands</summary>
            allofnextline,
            /// <summary>the rest of this line</summary>
            restofthisline
        }

        private readonly StreamReader reader;
        private readonly bool skipComments;
        private string line = "";
        private int position;

        public clsBribemexReader(StreamReader sr, bool skipComments)
        {
            reader = sr;
            this.skipComments = skipComments;
        }

        /// <summary>True once the last line of the file has been read.</summary>
        internal bool AtEnd
        {
            get { return reader.EndOfStream; }
        }

        public string ReadString(ReadTypes readType)
        {
            string text;
            switch (readType)
            {
                case ReadTypes.allofnextline:
                    text = reader.ReadLine() ?? "";
                    line = "";
                    position = 0;
                    return text;
                case ReadTypes.restofthisline:
                    text = line.Substring(Math.Min(position, line.Length)).Trim();
                    position = line.Length;
                    return text;
                case ReadTypes.firstwordnextline:
                    position = line.Length;
                    return NextWord();
                default:
                    return NextWord();
            }
        }

        public float ReadSingle(ReadTypes readType, string tempvar1 = "", string tempvar2 = "")
        {
            float value;
            string word = ReadString(readType);
            if (!float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                RaiseReadError(word, tempvar1, tempvar2);
            return value;
        }

        public short ReadShort(ReadTypes readType, string tempvar1 = "", string tempvar2 = "")
        {
            short value;
            string word = ReadString(readType);
            if (!short.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                RaiseReadError(word, tempvar1, tempvar2);
            return value;
        }

        public int ReadInteger(ReadTypes readType, string tempvar1 = "", string tempvar2 = "")
        {
            int value;
            string word = ReadString(readType);
            if (!int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                RaiseReadError(word, tempvar1, tempvar2);
            return value;
        }

        /// <summary>
        /// The next word from the current position; "" at the end of the file.
        /// </summary>
        private string NextWord()
        {
            while (true)
            {
                while (position < line.Length && char.IsWhiteSpace(line[position]))
                    position++;
                if (position < line.Length && !(skipComments && line[position] == '!'))
                {
                    int start = position;
                    while (position < line.Length && !char.IsWhiteSpace(line[position]))
                        position++;
                    return line.Substring(start, position - start);
                }
                line = reader.ReadLine();
                position = 0;
                if (line == null)
                {
                    line = "";
                    return "";
                }
            }
        }

        private void RaiseReadError(string word, string what, string section)
        {
            clsProject.MessagePasser.RaiseAndLogError(clsMessagePasser.ErrorLevels.rtError,
                "PRJ read error: '" + word + "' is not a valid " + what + " in " + section);
        }
    }

    /// <summary>
    /// The project-file reader under the name the 2.0 to 2.1 converter uses.
    /// </summary>
    public class clsWaltonReader : clsBribemexReader
    {
        public clsWaltonReader(StreamReader sr, bool skipComments)
            : base(sr, skipComments)
        {
        }
    }
}
