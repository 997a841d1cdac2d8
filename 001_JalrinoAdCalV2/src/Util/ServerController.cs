/*
 * Starts and stops three Windows services on the local machine through System.ServiceProcess,
 * logging each step with log4net: a remote event service, a Firebird server instance and an
 * optional SMS service. GetInstance hands out one shared object. StartServices and StopServices
 * chain the per-service methods in opposite orders and stop at the first call that returns false.
 * Each per-service method builds a ServiceController by name and passes it to StartService or
 * StopService, which wait up to TIME_OUT seconds for the target state. Any exception, including a
 * wait timeout, is logged and turned into false.
 */
using System;
using System.ServiceProcess;
using log4net;

namespace Jalrino.AdCalV2.Util
{
    public class ServerController
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(ServerController)); 
        
        private const string RemoteEventServiceName="RemoteEventService";
        private const string FbServerServiceName="FirebirdServerDefaultInstance";
        private const string SmsMtaServiceName = "SmsMta";
        /// <summary>
        /// Applied to each wait call separately, so a full StartServices or StopServices run can
        /// block for about 15 seconds across the three services.
        /// </summary>
        private const int TIME_OUT=5; //in seconds
        /// <summary>
        /// Created lazily on the first GetInstance call and then kept for the life of the process.
        /// </summary>
        private static ServerController instance=null;
        
        //Must use the creator method no access to the constructor
        public static ServerController GetInstance() 
        {
            // The object is created on first use only; every later call returns the same object.
            if(instance==null)
                instance=new ServerController();
            return instance;
        }
        
        private ServerController()
        {}
        /// <summary>
        /// Stops in the reverse of the start order, SMS then remote events then Firebird, so
        /// Firebird keeps running until the other two are down. If one stop returns false, the
        /// services after it are not touched and false is returned.
        /// </summary>
        public bool StopServices()
        {
            bool bRes = StopSmsMtaService();
            if(bRes == true)
                bRes=StopRemoteEventService();
            
            if(bRes==true)
                bRes=StopFirebirdService();
            
            return bRes;
        }
        /// <summary>
        /// Firebird starts first so it is running before the other two services come up. If
        /// Firebird fails to start, neither of the others is attempted.
        /// </summary>
        public bool StartServices()
        { 
            bool bRes=StartFirebirdService();
            
            if(bRes==true)
                bRes=StartRemoteEventService();
            
            if(bRes==true)
                bRes = StartSmsMtaService();
            
            return bRes;
        }
        

        /// <summary>
        /// Start RemoteEvent Service
        /// </summary>
        public bool StartRemoteEventService()
        {
            try
            {
                ServiceController remoteEventSvc = GetServiceController(RemoteEventServiceName);
                return StartService(remoteEventSvc); 
            }
            catch (Exception ex)
            {
                logger.Error("Failed to start service", ex);
                return false;
            }
        }

        /// <summary>
        /// Stop RemoteEvent Service
        /// </summary>
        public bool StopRemoteEventService()
        {
            try
            {
                ServiceController remoteEventSvc = GetServiceController(RemoteEventServiceName);
                return StopService(remoteEventSvc); 
            }
            catch (Exception ex)
            {
                logger.Error("Failed to stop service", ex);
                return false;
            }
        }
        /// <summary>
        /// Start FirebirdService
        /// </summary>
        public bool StartFirebirdService()
        {
            try
            {
                ServiceController firebirdSvc = GetServiceController(FbServerServiceName);
                return StartService(firebirdSvc); 
            }
            catch (Exception ex)
            {
                logger.Error("Failed to start service", ex);
                return false;
            }
        }
        /// <summary>
        /// Stop FireBird Service
        /// </summary>
        public bool StopFirebirdService()
        {
            try
            {
                ServiceController firebirdSvc = GetServiceController(FbServerServiceName);
                return StopService(firebirdSvc);
            }
            catch (Exception ex)
            {
                logger.Error("Failed to stop service", ex);
                return false;
            }
        }

        /// <summary>
        /// Scans every service on the machine for an exact, case-sensitive match on the service
        /// name. This lets a machine without the SMS service still pass through the start and stop
        /// chains.
        /// </summary>
        private bool IsSmsMtaInstalled()
        {
            ServiceController[] services = ServiceController.GetServices();
            foreach (ServiceController service in services)
            {
                if (service.ServiceName.Equals(SmsMtaServiceName))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Start SMS Mta Service
        /// </summary>
        public bool StartSmsMtaService()
        {
            try
            {
                // A missing SMS service counts as success, so StartServices returns true as long
                // as Firebird and remote events both started.
                if (!IsSmsMtaInstalled())
                    return true; //not installed exit with true

                ServiceController smsMtaSvc = GetServiceController(SmsMtaServiceName);
                return StartService(smsMtaSvc);
            }
            catch (Exception ex)
            {
                logger.Error("Failed to start service", ex);
                return false;
            }
        }
        /// <summary>
        /// Stop SMS Mta Service
        /// </summary>
        public bool StopSmsMtaService()
        {
            try
            {
                // Returning true here lets StopServices go on to stop remote events and Firebird
                // on machines without the SMS service.
                if (!IsSmsMtaInstalled())
                    return true; //not installed exit with true

                ServiceController smsMtaSvc = GetServiceController(SmsMtaServiceName);
                return StopService(smsMtaSvc);
            }
            catch (Exception ex)
            {
                logger.Error("Failed to stop service", ex);
                return false;
            }
        }
        ///<summary>
        ///Generic method to get a ServiceController from a service Name
        ///</summary>
        private ServiceController GetServiceController(string service)
        {
            // Any error raised here, or later when the controller is first used, is thrown into
            // the calling method's try block, which logs it and returns false.
            return new ServiceController(service);    
        }
        ///<summary>
        ///Generic method to start a ServiceController 
        ///</summary>
        private bool StartService(ServiceController service)
        {
            // Only a fully Stopped service is started. States such as StartPending, StopPending or
            // Paused fall through to the last branch and return false.
            if(service.Status == ServiceControllerStatus.Stopped)
            {   
                logger.Info("Starting service '" + service.ServiceName + "' on '" + service.MachineName + "' ...");
                service.Start();
                TimeSpan timeout=TimeSpan.FromSeconds(TIME_OUT);
                // WaitForStatus throws a TimeoutException if Running is not reached in time. True
                // is returned only when the wait completes.
                service.WaitForStatus(ServiceControllerStatus.Running,timeout);
                logger.Info("Started service '" + service.ServiceName + "' on '" + service.MachineName + "'");
                return true;
            }
            else if(service.Status.Equals(ServiceControllerStatus.Running))
            {
                logger.Info("Can not start service '" + service.ServiceName + "' on '" + service.MachineName + "' service is aleady running");
                return true; //Service already running return true.
            }
            else
            {
                logger.Error("Can not start service '" + service.ServiceName + "' on '" + service.MachineName + "'");
                logger.Error("Service State '" + service.Status.ToString() + "'");
                return false; //Unable to start the service.
            }
        }
        ///<summary>
        ///Generic method to stop a ServiceController 
        ///</summary>
        private bool StopService(ServiceController service)
        {
            // This tests CanStop rather than Status, so a running service that does not accept
            // stop commands falls through to the later branches. A service in that state that is
            // not Stopped returns false.
            if(service.CanStop==true)
            {
                logger.Info("Stopping service '" + service.ServiceName + "' on '" + service.MachineName + "' ...");
                service.Stop();
                TimeSpan timeout=TimeSpan.FromSeconds(TIME_OUT);
                // As with starting, a timeout here throws, and the caller's catch logs it and
                // returns false instead of true.
                service.WaitForStatus(ServiceControllerStatus.Stopped,timeout);
                logger.Info("Stopped service '" + service.ServiceName + "' on '" + service.MachineName + "'");
                return true;
            }
            else if(service.Status.Equals(ServiceControllerStatus.Stopped))
            {
                logger.Info("Can not stop service '" + service.ServiceName + "' on '" + service.MachineName + "' service is aleady stopped");
                return true; //Service already stopped return true.
            }
            else
            {
                logger.Error("Can not stop service '" + service.ServiceName + "' on '" + service.MachineName + "'");
                logger.Error("Service State '" + service.Status.ToString() + "'");
                return false; //Unable to stop the service.
            }
        }      
    }
}
