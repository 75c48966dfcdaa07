/*
 * Plain data holder for one game introduction, carrying its own ID, the game's ID, a title and a
 * body.
 */
namespace Game.Entity.NativeWeb
{
    /// <summary>
    /// 游戏介绍
    /// </summary>
    public class GameIntroduction
    {
        public int IntroductionID { get; set; }
        public int GameID { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
    }
}
