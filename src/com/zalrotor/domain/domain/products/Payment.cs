/*
 * Two-way payment message whose subclasses each name the Product they pay for.
 */
using AMF;

namespace com.zalrotor.domain.domain.products
{
    public abstract class Payment : RequestReplyDto
    {
        public abstract Product product { get; }
    }
}
