/*
 * Holds the single build profile: production, homolog or, when neither is set, local, along with
 * the platform and a fixed version string it publishes to Utils.PROPS. Subclasses call the
 * constructor, which registers the instance as ME through Singleton.enforce.
 */
using com.zalrotor.airong.dp;
using com.zalrotor.airong.error;
using com.zalrotor.airong.utils;
using com.zalrotor.airong.utils.services;
using com.zalrotor.domain.domain.platforms;

namespace com.zalrotor.domain.profiles {
    public abstract class BaseProfile {
        public static BaseProfile ME;

        public readonly bool homolog;
        public readonly bool production;
        public readonly Platform platform;
        public readonly string version = "18.03";
        private bool validationModee = false;

        public bool validationMode {
            get {
                return this.validationModee;
            }
            set {
                // Validation mode cannot be switched on in production: setting true there throws,
                // while setting false is accepted in every case.
                if (this.production && value)
                    throw new ZalrotorException();
                this.validationModee = value;
            }
        }

        public bool local {
            get {
                return !this.homolog && !this.production;
            }
        }

        protected BaseProfile(bool production, bool homolog, Platform platform) {
            ME = Singleton.enforce(ME, this);

            this.production = production;
            this.homolog = homolog;
            this.platform = platform;
            Utils.PROPS["version"] = this.version;
        }

        public string uniqueId {
            get {
                // Mobile platforms read the "hid" property, others read "uid".
                return this.platform.mobile ? Utils.asString("hid") : Utils.asString("uid");
            }
        }

        public virtual void initiate() {
        }

        public BaseProfile withRemoteLog() {
            Logger.remoteLog = true;
            return this;
        }
    }
}
