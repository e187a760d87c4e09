/*
 * Base for primary and loader screens; it holds only an id.
 */
namespace com.zalrotor.domain.navigation
{
    public abstract class Screen
    {
        public readonly string id;

        protected Screen(string id)
        {
            this.id = id;
        }
    }
}
