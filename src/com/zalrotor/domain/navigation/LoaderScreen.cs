/*
 * Screen entry for a loading view. SetLoader<T> records the controller type, and Controller starts
 * null until it is assigned from outside.
 */
using System;

namespace com.zalrotor.domain.navigation
{
    public class LoaderScreen : Screen
    {
        public Type ControllerType { get; private set; }
        public LoaderScreenController Controller { get; set; }

        public LoaderScreen(string id) : base(id)
        {
            Controller = null;
        }

        public void SetLoader<T>() where T : LoaderScreenController
        {
            ControllerType = typeof(T);
        }
    }
}
