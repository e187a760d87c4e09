/*
 * Routes each incoming DTO to the command registered for its exact runtime type. Init must run
 * once before any Dispatch, filling the table through chained RegisterCommand calls;
 * RemoteDataSource then dispatches every DTO from a successful reply. Several types share one
 * handler object, such as PaymentsController.ME for three payment DTOs.
 */
using System;
using System.Collections.Generic;
using com.zalrotor.domain.domain;
using com.zalrotor.domain.domain.main;
using com.zalrotor.airong.utils;
using com.zalrotor.domain.domain.dictio;
using com.zalrotor.domain.domain.valdedex;
using com.zalrotor.domain.domain.optins;
using com.zalrotor.domain.domain.stats;
using com.zalrotor.domain.domain.products;
using com.zalrotor.domain.domain.products.mobile;
using com.zalrotor.domain.domain.props;

namespace com.zalrotor.domain.remoting
{
    public class RemoteCommands
    {

        public static readonly RemoteCommands ME = new RemoteCommands();

        /// <summary>
        /// Keyed by exact type, so a subclass does not reach its base's command: a SkullPlayerInfo
        /// would not find the PlayerInfo command.
        /// </summary>
        readonly Dictionary<Type, RemoteCommand> commands = new Dictionary<Type, RemoteCommand>();

        private RemoteCommands() { }

        public RemoteCommands RegisterCommand(Type type, RemoteCommand command)
        {
            // Each type may be registered once; a second registration throws, so calling Init
            // twice fails on Ack.
            if (commands.ContainsKey(type))
                throw new Exception("Duplicated command for " + type);

            commands[type] = command;
            // Returns itself so registrations chain.
            return this;
        }

        public void Dispatch(Dto dto)
        {
            RemoteCommand c = null;
            try {
                // For an unregistered type the indexer throws KeyNotFoundException before c is
                // set, which is how the catch tells a missing command from a failure inside
                // Execute.
                c = commands[dto.GetType()];
                c.Execute(dto);
            } catch ( Exception e) {
                // Both kinds of error are logged and swallowed, so one bad DTO does not stop the
                // rest of the same reply.
                if ( c == null)
                    Utils.logError("no command for " + dto.GetType());
                Utils.log (e);
            }
        }

        public void Init() {
            RegisterCommand(typeof(Ack), Ack.COMMAND)
                .RegisterCommand(typeof(Blocked), new Blocked.Command())
                .RegisterCommand(typeof(Diction), Dictio.ME)
                .RegisterCommand(typeof(CredentialDispatchReply), CredentialsServices.ME)
                .RegisterCommand(typeof(CredentialVerifyReply), CredentialsServices.ME)
                .RegisterCommand(typeof(ErrorDto), new ErrorDto.Command())
                .RegisterCommand(typeof(FanpageLike), new FanpageLike.Command())
                .RegisterCommand(typeof(InboxxMessages), new InboxxMessages.Command())
                .RegisterCommand(typeof(IFlags), IFlagsController.ME)
                .RegisterCommand(typeof(PaymentCheckFailed), PaymentsController.ME)
                .RegisterCommand(typeof(PaymentPendingToConsume), PaymentsController.ME)
                .RegisterCommand(typeof(PlayerInfo), new PlayerInfo.Command())
                .RegisterCommand(typeof(SimpleMobPayment), PaymentsController.ME)
                .RegisterCommand(typeof(PaymentBonus), new PaymentBonus.Command())
                .RegisterCommand(typeof(ProductSchedule), new ProductSchedule.Command())
                .RegisterCommand(typeof(Reload), new Reload.Command())
                .RegisterCommand(typeof(ReverseStatsList), new ReverseStatsList.Command())
                .RegisterCommand(typeof(RemoteProps), new RemoteProps.Command())
                .RegisterCommand(typeof(SignUp), new SignUp.Command())
                .RegisterCommand(typeof(SFlags), SFlagsController.ME)
                .RegisterCommand(typeof(Stats), new Stats.Command())
                .RegisterCommand(typeof(Timeout), new Timeout.Command())
                .RegisterCommand(typeof(VersionInfo), new VersionInfo.Command())
                .RegisterCommand (typeof(MWelcome), new MWelcome.Command());
        }
    }
}
