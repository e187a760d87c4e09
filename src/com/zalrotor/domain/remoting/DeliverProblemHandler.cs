/*
 * Builds a delivery-failure message from the DTO's type and an error text and passes it to an
 * overridable hook that does nothing here; timeouts use the "[TIMEOUT]" text.
 */
using System;

using com.zalrotor.domain.domain;

namespace com.zalrotor.domain.remoting
{

    public class DeliverProblemHandler
    {
        public static DeliverProblemHandler MEE;

        public void remoteProblemHandler(Dto dto)
        {
            postProcess("[TIMEOUT]", dto);
        }

        public bool postProcess(String errorMessage, Dto dto) {
            Type clazz = dto.GetType();
            String msg = "Failed to deliver " + clazz + ":" + errorMessage;
            postProcessIntern(clazz, msg, dto);
            return false;
        }

        protected virtual void postProcessIntern(Type clazz, String msg, Dto dto) {}
    }

    
}
