/*
 * Base component for secondary views, which are initiated with a Carry.
 */
using com.zalrotor.domain.ui.d2;

namespace com.zalrotor.domain.navigation
{
    public abstract class SecondaryScreenController : ZalrotorComponent
    {
        public abstract void Initiate(Carry carry);
    }
}
