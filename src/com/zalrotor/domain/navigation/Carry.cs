/*
 * Bundles arbitrary values that are handed to a screen when it is triggered.
 */
namespace com.zalrotor.domain.navigation
{
    public class Carry
    {
        public readonly object[] carry;

        public Carry(params object[] carry)
        {
            this.carry = carry;
        }
    }
}
