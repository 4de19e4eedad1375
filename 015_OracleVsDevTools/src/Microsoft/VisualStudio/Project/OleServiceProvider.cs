using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.VisualStudio.OLE.Interop;

namespace Microsoft.VisualStudio.Project {

    #region NoNamespaces
    /// <include file='DocScripts\SuiteSourceCommon.xml' path='doc/class[@name="ServiceProvider"]/*' />
    /// <devdoc>
    /// The implementation is identical to one provided by DocObject example, but is using 
    /// an hashtable for storing services, and implements IDisposable.
    /// </devdoc>
    public class OleServiceProvider : Microsoft.VisualStudio.OLE.Interop.IServiceProvider, IDisposable {
        #region Nested Types

        /// <summary>
        /// Called with the registered service type the first time the service is requested, to
        /// create the instance lazily.
        /// </summary>
        public delegate object ServiceCreatorCallback(Type serviceType);

        /// <summary>
        /// Holds one registration, either a ready instance or a creator callback. It owns the
        /// instance only when shouldDispose is true.
        /// </summary>
        private class ServiceData : IDisposable {
            #region Fields
            private Type serviceType;
            private object instance;
            private ServiceCreatorCallback creator;
            private bool shouldDispose;
            #endregion

            #region Properties
            public object ServiceInstance {
                get {
                    // The created instance is cached. If the creator returns null, it is called
                    // again on the next access.
                    if(this.instance == null) {
                        this.instance = creator(this.serviceType);
                    }
                    return this.instance;
                }
            }

            /// <summary>
            /// Services are keyed by Type.GUID, so two types with the same GUID count as the same
            /// service.
            /// </summary>
            public Guid Guid {
                get {
                    return this.serviceType.GUID;
                }
            }
            #endregion

            #region Constructors
            /// <summary>
            /// If an instance if provided then the instance needs to implement disposable or PossiblyDispose need to be false.
            /// </summary>
            /// <param name="serviceType"></param>
            /// <param name="instance"></param>
            /// <param name="possiblyDispose"></param>
            public ServiceData(Type serviceType, object instance, ServiceCreatorCallback callback, bool shouldDispose) {
                if(null == serviceType) {
                    throw new ArgumentNullException("serviceType");
                }
                // At least one of instance or callback is required. When both are given, the
                // instance is used and the callback is never called.
                if(instance == null && callback == null) {
                    throw new ArgumentNullException("instance");
                }

                this.serviceType = serviceType;
                this.instance = instance;
                this.creator = callback;
                this.shouldDispose = shouldDispose;
            }
            #endregion

            #region IDisposable methods
            public void Dispose() {
                // Only an instance that already exists is disposed. A lazy service that was never
                // requested is not created just to be disposed.
                if(this.shouldDispose && this.instance != null) {
                    IDisposable disposable = this.instance as IDisposable;
                    if(disposable != null) {
                        disposable.Dispose();
                    }
                    this.instance = null;
                }
                this.creator = null;
                GC.SuppressFinalize(this);
            }
            #endregion
        }
        #endregion

        #region Fields

        /// <summary>
        /// This lock is static and shared by every provider, so Dispose calls on different
        /// providers run one at a time. Only Dispose takes it.
        /// </summary>
        private static volatile object Mutex = new object();

        private Dictionary<Guid, ServiceData> services = new Dictionary<Guid, ServiceData>();
        private bool isDisposed;

        #endregion

        #region IServiceProvider Members
        /// <summary>
        /// Queries for a service.
        /// </summary>
        /// <param name="serviceName">The guid of the service.</param>
        /// <param name="riid">The interface id of the interface to retrieve.</param>
        /// <param name="pvObject">A pointer to the interface.</param>
        /// <returns>A success or failure value.</returns>
        public int QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject) {
            // The out pointer stays zero on every failure path.
            ppvObject = IntPtr.Zero;

            // requesting a service might require instantiating it. A good place to perform such instantiation
            // might be QueryService. So, one can thing about keeping IntPtrs for objects here, 
            // but remember that services might request other services in their constructor (e.g. see SVsDocDataFileChangeControl).
            // This is big NO-NO and forbidden for VS. VS SDK services are implemented as MPF objects and thus 
            // are not supposed to request other services in their constructor.

            int hr = VSConstants.S_OK;

            ServiceData service = null;
            // After Dispose the dictionary is null, so queries return E_NOINTERFACE instead of
            // throwing.
            if(this.services != null && this.services.ContainsKey(guidService)) {
                service = (ServiceData)this.services[guidService];
            }

            if(service == null) {
                return (int)VSConstants.E_NOINTERFACE;
            }

            if(riid.Equals(NativeMethods.IID_IUnknown)) {
                // The first query may run the creator callback. GetIUnknownForObject adds a
                // reference, which passes to the caller here.
                ppvObject = Marshal.GetIUnknownForObject(service.ServiceInstance);
            } else {
                // Build the requested interface
                IntPtr pUnk = IntPtr.Zero;
                try {
                    // Both GetIUnknownForObject and QueryInterface add a reference. The IUnknown
                    // reference is released in finally, so only the returned interface keeps a
                    // count, even when QueryInterface fails or throws.
                    pUnk = Marshal.GetIUnknownForObject(service.ServiceInstance);

                    hr = Marshal.QueryInterface(pUnk, ref riid, out ppvObject);
                } finally {
                    if(pUnk != IntPtr.Zero) {
                        Marshal.Release(pUnk);
                    }
                }
            }

            // A failing QueryInterface HRESULT is returned to the caller as is.
            return hr;
        }
        #endregion

        #region IDisposable Members

        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region methods
        /// <summary>
        /// Adds a service to the service container
        /// </summary>
        /// <param name="serviceType">The type of the service to add.</param>
        /// <param name="serviceInstance">An instance of the service or a 
        /// callback that can create the service (ServiceCreatorCallback delegate).</param>
        /// <param name="shouldDisposeServiceInstance">true if the OleServiceProvider is responsible for disposing the service.</param>
        public void AddService(Type serviceType, object serviceInstance, bool shouldDisposeServiceInstance) {
            ServiceData service = new ServiceData(serviceType, serviceInstance, null, shouldDisposeServiceInstance);
            this.AddService(service);
        }

        /// <summary>
        /// Adds a service to the service container
        /// </summary>
        /// <param name="serviceType">The type of the service to add.</param>
        /// <param name="callback">A callback that can create the service (ServiceCreatorCallback delegate).</param>
        /// <param name="shouldDisposeServiceInstance">true if the OleServiceProvider is responsible for disposing the service.</param>
        public void AddService(Type serviceType, ServiceCreatorCallback callback, bool shouldDisposeServiceInstance) {
            ServiceData service = new ServiceData(serviceType, null, callback, shouldDisposeServiceInstance);
            this.AddService(service);
        }

        /// <summary>
        /// The dictionary is rebuilt if a previous Dispose set it to null.
        /// </summary>
        private void AddService(ServiceData data) {
            if(this.services == null) {
                services = new Dictionary<Guid, ServiceData>();
            }

            // A second registration for the same GUID throws instead of replacing the first. To
            // replace a service, call RemoveService first.
            if(this.services.ContainsKey(data.Guid)) {
                throw new InvalidOperationException();
            }

            this.services.Add(data.Guid, data);
        }

        /// <summary>
        /// Removes the specified service type from the service container.
        /// </summary>
        /// <param name="serviceType">The type of the service to remove.</param>
        public void RemoveService(Type serviceType) {
            if(serviceType == null) {
                throw new ArgumentNullException("serviceType");
            }
            // Unknown types are ignored. The removed registration is not disposed, even when it
            // was added with shouldDispose true.
            if(services.ContainsKey(serviceType.GUID)) {
                this.services.Remove(serviceType.GUID);
            }
        }
        #endregion
        
        #region helpers
        /// <summary>
        /// Services are disposed only when disposing is true. The finalizer path just marks the
        /// provider disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if(!this.isDisposed) {
                try {
                    Monitor.Enter(Mutex);
                    // Do the actual cleanup
                    if(disposing) {
                        if(this.services != null) {
                            foreach(ServiceData service in this.services.Values) {
                                service.Dispose();
                            }
                            // Clearing and then nulling the dictionary makes later QueryService
                            // calls return E_NOINTERFACE.
                            this.services.Clear();
                            this.services = null;
                        }
                    }
                    this.isDisposed = true;
                } finally {
                    Monitor.Exit(Mutex);
                }
            }
        }
        #endregion
    }
    #endregion
}
