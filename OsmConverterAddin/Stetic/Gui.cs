/*
 * Gui.Initialize only sets a static flag on its first call and ignores the widget it is given.
 * Both ActionGroups lookups return null, and the type overload forwards the type's full name.
 */
namespace Stetic {
    using System;
    
    
    internal class Gui {
        private static bool initialized = false;
        static internal void Initialize(Gtk.Widget iconRenderer) {
            if ((Gui.initialized == false)) {
                Gui.initialized = true;
            }
        }
    }
    internal class ActionGroups {
        public static Gtk.ActionGroup GetActionGroup(System.Type type) {
            return GetActionGroup(type.FullName);
        }
        public static Gtk.ActionGroup GetActionGroup(string name) {
            Gtk.ActionGroup val = null;
            return val;
        }
    }
}
