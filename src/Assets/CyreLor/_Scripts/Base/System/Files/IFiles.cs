/*
 * Both overload pairs address the same files; the ReferenceType forms use the enum member name as
 * the file name.
 */
using System.Collections.Generic;

namespace CyreLor
{
    /// <summary>
    /// Сохранение данных в файлы.
    /// </summary>
    public interface IFiles
    {
        Dictionary<string, object> GetFromFile(ReferenceType type);

        void PutIntoFile(ReferenceType type, Dictionary<string, object> data);

        Dictionary<string, object> GetFromFile(string name);

        void PutIntoFile(string name, Dictionary<string, object> data);
    }
}
