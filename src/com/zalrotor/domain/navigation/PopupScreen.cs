/*
 * Non-primary screen that NavigatorServices routes into the single popup slot.
 */
namespace com.zalrotor.domain.navigation
{
    public class PopupScreen : NonPrimaryScreen
    {
        public PopupScreen(string id, params int[] props) : base(id, props) { }
    }
}
