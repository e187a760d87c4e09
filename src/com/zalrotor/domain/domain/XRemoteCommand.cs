/*
 * Execute casts the Dto to R for execute, so a reply of a mismatched type throws
 * InvalidCastException.
 */
namespace com.zalrotor.domain.domain
{
    public abstract class XRemoteCommand<R> : RemoteCommand where R : ReplyDto
    {
        protected abstract void execute(R r);

        public void Execute(Dto dto)
        {
            execute((R) dto);
        }
    }
}
