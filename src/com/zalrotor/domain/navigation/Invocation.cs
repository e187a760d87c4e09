/*
 * Describes one request to show a non-primary screen: the screen, the Carry to hand over, and
 * three flags. The public constructor turns int codes into flags and throws on any code that has
 * no case. The private constructor, reached through merge, builds a new invocation in which a flag
 * is set if either source has it. Because NavigatorServices merges each call with the screen's
 * defaultInvocation, a screen declared HIGH_PRIORITY stays high priority whatever flags the caller
 * passes.
 */
using com.zalrotor.airong.error;

namespace com.zalrotor.domain.navigation
{
    public class Invocation
    {
        public const int NON_CLOSEABLE = 2;
        public const int HIGH_PRIORITY = 5;
        public const int PERSISTENT = 6;
        public const int DISABLE_HUD = 7;

        internal readonly bool highPriority;
        internal readonly bool persistent;
        public readonly bool disableHud;
        internal NonPrimaryScreen screen;
        public NonPrimaryScreen Screen
        {
            get => screen;
            set
            {
                screen = value;
                merge(screen, screen.defaultInvocation, carry);
            }
        }

        /// <summary>
        /// Only the merge constructor sets carry, so invocations built from codes have a null carry
        /// and a null screen.
        /// </summary>
        public Carry carry { get; }

        public Invocation(params int[] props)
        {
            foreach (int prop in props)
                switch (prop)
                {
                    case PERSISTENT:
                        persistent = true;
                        break;
                    case HIGH_PRIORITY:
                        highPriority = true;
                        break;
                    case DISABLE_HUD:
                        disableHud = true;
                        break;
                    default: throw new ZalrotorException("prop " + prop + " not implemented");
                }
        }
         
        private Invocation(NonPrimaryScreen screen, Carry carry, Invocation i1,
            Invocation i2)
        {
            this.screen = screen;
            this.carry = carry;

            // Example: PERSISTENT on this side and HIGH_PRIORITY on the other give both flags,
            // with disableHud false.
            persistent = i1.persistent || i2.persistent;
            highPriority = i1.highPriority || i2.highPriority;
            disableHud = i1.disableHud || i2.disableHud;
             
        }

        internal Invocation merge(NonPrimaryScreen screen, Invocation invocation, Carry carry)
        {
            return new Invocation(screen, carry, this, invocation);
        }

        public override string ToString()
        {
            return "[Invocation] Screen: " + Screen + " | carry: " + carry;
        }
    }
}
