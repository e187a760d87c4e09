// Namespaces that files of this part import but whose types none of them use.
namespace com.zalrotor.airong.view { }
namespace com.zalrotor.zenmeria.component { }
namespace com.zalrotor.zenmeria.literals { }
