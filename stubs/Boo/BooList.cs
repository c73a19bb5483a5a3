// Stand-in for Unity's Boo.Lang.List<T> (Boo's runtime list), over System.Collections.Generic.List<T>.
namespace Boo.Lang
{
    public class List<T> : System.Collections.Generic.List<T>
    {
    }
}
