/*
 * Non-primary screen that NavigatorServices routes into the single secondary slot.
 */
namespace com.zalrotor.domain.navigation
{
    public class SecondaryScreen : NonPrimaryScreen
    {
        public SecondaryScreen(string id, params int[] props) : base(id, props) { }
    }
}
