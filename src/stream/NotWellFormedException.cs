/*
 * An exception for input that is not well formed, with an optional wrapped cause whose stack trace
 * is printed ahead of its own.
 */
using System;
namespace com.quavanex.xmlparser.stream{
public class NotWellFormedException:java.lang.Exception {
    /// <summary>
    /// Assigned only by the two-argument constructor; the no-argument and message-only constructors
    /// leave it null.
    /// </summary>
    private java.lang.Throwable _cause = default(java.lang.Throwable);
    
    public  NotWellFormedException() {
    }
    
    public  NotWellFormedException(String message)
        : base(message) {
    }
    
    public  NotWellFormedException(String message, java.lang.Throwable cause)
        : base(message) {
        _cause = cause;
    }
    
    public virtual java.lang.Throwable getCause() {
        return _cause;
    }
    
    public override void printStackTrace() {
        // Writes the cause's trace to the standard target, then the base trace, so the root
        // failure comes first in the output.
        if(_cause != null)
            _cause.printStackTrace();
        base.printStackTrace();
    }
    
    public override void printStackTrace(java.io.PrintStream s) {
        if(_cause != null)
            _cause.printStackTrace(s);
        base.printStackTrace(s);
    }
    
    public override void printStackTrace(java.io.PrintWriter w) {
        if(_cause != null)
            _cause.printStackTrace(w);
        base.printStackTrace(w);
    }
    
    [com.ms.vjsharp.cor.JavaFlags(4227077)]
    [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
    public override Object MemberwiseClone() {
        com.ms.vjsharp.lang.ObjectImpl.clone(this);
        return base.MemberwiseClone();
    }
    
}
}
