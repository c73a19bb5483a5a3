/*
 * Gives access to the per-video picture settings (ProgramSettingRecord rows, one per file name) through the
 * connection inherited from DataBaseHandler.
 */
using System.Linq;

namespace VrPlayer.DatabaseHelper
{
    public class ProgramSetting : DataBaseHandler
    {
        public ProgramSetting()
        {
        }

        public ProgramSettingRecord GetByName(string fileName)
        {
            return m_Connection.Table<ProgramSettingRecord>().Where(x => x.FileName == fileName).FirstOrDefault();
        }
    }
}
