using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ContamBase.IDF
{
    /// <summary>
    /// One object of an input data file: its class name and its fields.
    /// </summary>
    public class IDFObject
    {
        public string Name;
        public List<string> Fields;
    }

    /// <summary>
    /// Reads the objects of an input data file. Objects end with ';', fields are separated by
    /// ',', and a '!' starts a comment that runs to the end of its line.
    /// </summary>
    public class IDFReader
    {
        private readonly StreamReader reader;

        public IDFReader(StreamReader sr)
        {
            reader = sr;
        }

        /// <summary>Reads every object to the end of the file, then closes the reader.</summary>
        public List<IDFObject> ReadIDFFile()
        {
            StringBuilder text = new StringBuilder();
            using (reader)
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int comment = line.IndexOf('!');
                    text.AppendLine(comment >= 0 ? line.Substring(0, comment) : line);
                }
            }
            List<IDFObject> objects = new List<IDFObject>();
            foreach (string entry in text.ToString().Split(';'))
            {
                List<string> fields = entry.Split(',').Select(field => field.Trim()).ToList();
                if (fields.Count == 1 && fields[0].Length == 0)
                    continue;
                objects.Add(new IDFObject() { Name = fields[0], Fields = fields.Skip(1).ToList() });
            }
            return objects;
        }
    }
}
