/*
 * Base for popup controllers: Initiate calls the subclass's createComp to add the view component,
 * stores it in view, then passes it the carry.
 */
using com.zalrotor.domain.navigation;
using com.zalrotor.zenmeria.components;
using com.zalrotor.zenmeria.domain.navigation;

namespace com.zalrotor.zenmeria.controllers.popup
{
    public abstract class PopupScreenController : ZENMERIAComponent
    {

        public Popup view;

        public abstract Popup createComp();

        public virtual void Initiate(Carry carry)
        {
            view = createComp();
            view.Initiate(carry);
        }
    }
}
