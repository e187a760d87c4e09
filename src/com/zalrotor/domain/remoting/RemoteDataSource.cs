/*
 * Sends DTOs to a UCSS AMF endpoint and dispatches the replies. Each Send wraps one DTO in a
 * CommonRemoteCommand for "executor.execute" and records it by transaction id; success dispatches
 * every DTO in the returned DtoList through RemoteCommands, and a timeout passes the recorded DTO
 * to DeliverProblemHandler. A queue lets callers hold DTOs and send them later in order.
 */
using System;
using com.zalrotor.domain.domain;
using Ucss;
using System.Collections.Generic;
using System.Linq;
using com.zalrotor.domain.domain.valdedex;
using com.zalrotor.airong.utils;

namespace com.zalrotor.domain.remoting
{
    public abstract class RemoteDataSource
    {
        const bool LOG = false;

        private readonly string endpointName;

        /// <summary>
        /// Only the latest request is kept here; earlier ones are tracked through requestDic.
        /// </summary>
        private AMFRequest request;
        /// <summary>
        /// Maps transaction id to the DTO sent, so a timeout can report which DTO failed; success
        /// and timeout remove the entry.
        /// </summary>
        private readonly Dictionary<string, Dto> requestDic = new Dictionary<string, Dto>();

        protected readonly Queue<Dto> dtoQueue = new Queue<Dto>();

        protected RemoteDataSource(string endpointName, string endpointAddress) {
            this.endpointName = endpointName;
            //in your UCSS request part use this init function to inited the service for UCSS
            UCSS.InitService(UCSSprotocols.AMF, endpointName, endpointAddress, OnAmfInited, OnAMFError);
        }

        /// <summary>
        /// Runs once UCSS has set up the endpoint and switches its protocol to AMF3.
        /// </summary>
        private void OnAmfInited() {
            //get the inited protocol from UCSS class
            AMFProtocol amf = UCSS.GetInitedProtocol(endpointName) as AMFProtocol;
            //set the AMF protocol version as  AMF3
            amf.version = AMFProtocol.AMFVERSION.AMF3;
        }

        public void Send(Dto dto) {
            if (!(dto is LogIgnore))
                Utils.log("< " + dto);
            request = new AMFRequest("executor.execute", new List<object> {new CommonRemoteCommand(dto) }) 
                                        { 
                                            successCallback = OnZalrotorSuccess, 
                                            onError = OnZalrotorError,
                                            onTimeOut = OnZalrotorTimeOut
                                        };
            UCSS.DoRequest(endpointName, request);
            // Recorded under the id the request carries; a repeated id would make Add throw.
            requestDic.Add(request.transactionId, dto);
        }

        public void enqueue(Dto dto) {

            // Only MHello is checked for duplicates, using Contains and so Equals; any other DTO
            // may be queued more than once.
            if (dto.GetType() == typeof(MHello) && dtoQueue.Contains(dto)) {
                Utils.print("MHELLO ALREADY EXISTS!");
            } else
                dtoQueue.Enqueue(dto);
        }

        public bool isQueued(Type dtoType) {

            return dtoQueue.Any(d => d.GetType().Equals(dtoType));
        }

        public void sendAllQueued() {

            // Sends in first-in, first-out order until the queue is empty.
            while (dtoQueue.Count > 0)
                Send(dtoQueue.Dequeue());
        }
        
        public void flushQueue() {

            dtoQueue.Clear();
        }

        void OnAMFError (string error, string transactionId) {
            
            Utils.log ( new Exception("OnAMFError="+error) , false);
            UCSS.RemoveTransaction(UCSSservices.DEFAULT, transactionId);
        }

        void OnZalrotorError ( string error, string transactionId ) {
            
            Utils.log(new Exception("OnZalrotorError=" + error), false);
            UCSS.RemoveTransaction(endpointName, transactionId);
        }

        void OnZalrotorTimeOut (string transactionId) {

            var dto = requestDic[transactionId];
            requestDic.Remove(transactionId);

            DeliverProblemHandler.MEE?.remoteProblemHandler(dto);
        }

        void OnZalrotorSuccess(object data, string transactionId)
        {
            requestDic.Remove(transactionId);

            var list = data as DtoList;

            foreach (var dto in list.dtos ) {

                // DTOs marked LogIgnore are still dispatched, just not logged.
                if (!(dto is LogIgnore))
                    Utils.log("> " + dto);

                RemoteCommands.ME.Dispatch(dto);
            }                
        }
    }
}
