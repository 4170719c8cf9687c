using System.Diagnostics;

using log4net;

namespace RalroRa {

    //*************************************************************************************************
    //  
    /// <summary>
    ///   Clase de depuración.
    /// </summary>
    /// <remarks>
    ///   Para registrar mediante log4net cualquier información de depuración.
    /// </remarks>
    //
    //*************************************************************************************************
    public static class DebugLogger {

        #region private readonly static fields
        
        //---------------------------------------------------------------------------------------------
        //  
        /// <summary>
        ///   Log4Net, interfaz de registro de mensaje a un log.
        /// </summary>
        //
        //---------------------------------------------------------------------------------------------
        private readonly static ILog LOG = LogManager.GetLogger(typeof(DebugLogger).FullName);
        #endregion
        //---------------------------------------------------------------------------------------------
        
        
        //*************************************************************************************************
        //  
        /// <summary>
        ///   Añade un registro de depuración.
        /// </summary>
        /// <param name="message"></param>
        //
        //*************************************************************************************************
        [Conditional("DEBUG")]
        public static void Debug(object message) {

            LOG.Debug(message);
        }

        //*************************************************************************************************
        //  
        /// <summary>
        ///   Añade un registro informativo.
        /// </summary>
        /// <param name="message"></param>
        //
        //*************************************************************************************************
        [Conditional("DEBUG")]
        public static void Info(object message) {

            LOG.Info(message);
        }

        //*************************************************************************************************
        //  
        /// <summary>
        ///   Añade un registro de error.
        /// </summary>
        /// <param name="message"></param>
        //
        //*************************************************************************************************
        [Conditional("DEBUG")]
        public static void Error(object message) {

            LOG.Error(message);
        }

        //*************************************************************************************************
        //  
        /// <summary>
        ///   Añade un registro de error.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="ex"></param>
        //
        //*************************************************************************************************
        [Conditional("DEBUG")]
        public static void Error(object message, System.Exception ex) {

            LOG.Error(message, ex);
        }
    }
}
