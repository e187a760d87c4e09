// Namespaces that files of this part import but whose types none of them use.
namespace Assets.Scripts.Advertisement { }
namespace com.zalrotor.airong.debug { }
namespace com.zalrotor.domain.domain.config { }
namespace com.zalrotor.domain.domain.hudServices { }
namespace com.zalrotor.domain.domain.material { }
namespace com.zalrotor.domain.domain.message { }
