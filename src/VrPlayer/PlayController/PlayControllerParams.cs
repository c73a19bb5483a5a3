namespace VrPlayer.PlayController
{
    public class PlayControllerParams
    {
        /// <summary>
        /// playController
        /// </summary>
        public Player playController;
        /// <summary>
        /// 全路径名
        /// </summary>
        public string currentPlay;
        /// <summary>
        /// 项目列表
        /// </summary>
        public string[] playLists;

    }

}
