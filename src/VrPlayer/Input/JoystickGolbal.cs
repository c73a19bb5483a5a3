/*
 * Shared static keyboard tables: a tag string and three label arrays holding letter groups, digits
 * from 1 to 0, and symbol groups.
 */
namespace VrPlayer.Input
{
    /// <summary>
    /// golbal parameter
    /// </summary>
    public class JoystickGolbal
    {
        public static string keyContexTag = "KeyboardKey";

        public static string[] characters = new string[] { ".@/:", "abc", "def", "ghi", "jkl", "mno", "pqrs", "tuv", "wxyz", "_"};
        public static string[] digits = new string[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0" };
        public static string[] symbols = new string[] { ".@/:", ",-*?", "!_#~", "=+&^", ";%()", @"\<>|", ".[]$", "\"'{}", "¥€£￥" };
    }
}
