using SQLite4Unity3d;

namespace VrPlayer.DatabaseHelper
{
    public class ProgramSettingRecord
    {       
        public ProgramSettingRecord() {  }

        // Auto increment and unique
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        //识别码取文件名(包含扩展名)
        [Unique]
        public string FileName { get; set; }
        /// <summary>
        /// 亮度调节
        /// </summary>
        public byte Brightness { get; set; }
        /// <summary>
        /// 色彩调节
        /// </summary>
        public byte Tinge { get; set; }
        /// <summary>
        /// 对比度
        /// </summary>
        public byte Contrast { get; set; }
        /// <summary>
        /// 色彩采样
        /// </summary>
        public byte Sample { get;  set; }
        /// <summary>
        /// 颜色淡化
        /// </summary>
        public bool Exchange { get; set; }
        /// <summary>
        /// 图像变形
        /// </summary>
        public int Ratio { get; set; }
        /// <summary>
        /// 是否改动过
        /// </summary>
        public bool Modified { get; set; }
        public override string ToString()
        {
            return string.Format("[Person: Id={0}, brightness={1}, constrast={4}, sample={2}, tinge={3},  Exchange={5}, ratio={6}]", Id, Brightness, Sample, Tinge, Contrast, Exchange, Ratio);
        }
    }
}
