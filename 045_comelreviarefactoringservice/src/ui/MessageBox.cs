/*
 * A message box set up through write-only properties and setType, then shown.
 */
using Elrevia.SCI;

namespace com.elrevia.refactoring.service.ui {
    public interface MessageBox {
        string Caption {set;}
        string Message {set;}
        void   setType( MBType type );
        void   show();
    }
}
