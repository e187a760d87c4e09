/*
 * Base component for loader views, told each time the load value changes.
 */
using com.zalrotor.domain.ui.d2;

namespace com.zalrotor.domain.navigation
{
    public abstract class LoaderScreenController : ZalrotorComponent
    {
        public abstract void LoadValueChanged(float value);
    }
}
