// Stand-in for the MoleMole UI framework: BaseContext, one entry of the context stack.
namespace MoleMole
{
    public class BaseContext
    {
        public BaseContext(UIType viewType)
        {
            ViewType = viewType;
        }

        public UIType ViewType { get; private set; }
    }
}
