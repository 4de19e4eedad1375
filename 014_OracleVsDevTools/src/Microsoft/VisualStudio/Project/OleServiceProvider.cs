using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Marshal = System.Runtime.InteropServices.Marshal;
using OleConstants = Microsoft.VisualStudio.OLE.Interop.Constants;


namespace Microsoft.VisualStudio.Project
{
    
    /// <summary>
    /// Maps a service type's GUID to one instance, which is created on first request when it was
    /// registered with a callback.
    /// </summary>
    public class OleServiceProvider : Microsoft.VisualStudio.OLE.Interop.IServiceProvider, IDisposable
    {
        #region nested types

        public delegate object ServiceCreatorCallback(Type serviceType);

        private class ServiceData : IDisposable
        {
            #region fields
            private Type serviceType;
            private object instance;
            private OleServiceProvider.ServiceCreatorCallback creator;
            private bool shouldDispose;
            #endregion

            #region properties

            /// <summary>
            /// Created by the callback on first read and kept; later reads return the same object.
            /// </summary>
            public object ServiceInstance
            {
                get
                {
                    if (this.instance == null) 
                    {
                        this.instance = this.creator(serviceType);
                    }
                    return instance;                    
                }
            }

            public Guid Guid
            {
                get { return serviceType.GUID; }
            }

            #endregion

            #region ctors
            public ServiceData(Type serviceType, object instance, OleServiceProvider.ServiceCreatorCallback callback, bool shouldDispose)
            {
                if (null == serviceType)
                    throw new ArgumentNullException("serviceType");
                // Either an instance or a creator must be supplied.
                if (instance == null && callback == null)
                    throw new ArgumentNullException("instance");
                this.serviceType = serviceType;
                this.instance = instance;
                this.creator = callback;
                this.shouldDispose = shouldDispose;
            }

            #endregion

            #region IDisposable Members

            /// <summary>
            /// Disposes the instance only when it was registered with shouldDispose and has
            /// actually been created.
            /// </summary>
            public void Dispose()
            {
                if (this.shouldDispose && this.instance != null)
                {
                    IDisposable disposable = this.instance as IDisposable;
                    if (disposable != null)
                    {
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

        #region fields
        /// <summary>
        /// Static, so Dispose calls across all providers serialize on this one lock.
        /// </summary>
        private volatile static object Mutex = new object();
        /// <summary>
        /// Flag determining if the object has been disposed.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// Dictionary that maps between guid and serviceData.
        /// </summary>
        private Dictionary<Guid, ServiceData> services = new Dictionary<Guid,ServiceData>();

        #endregion

        #region Construction
        /// <summary>
        /// Constructor.
        /// </summary>
        public OleServiceProvider()
        {
        }
        #endregion

        #region IServiceProvider Members

        public int QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject)
        {
            // This implementation works as follow.
            // For the guidService, look up in the dictionary of services and see if there is an instance
            // for it. 
            // Normally the client would ask for the guidService with riid set to either IUknown or the managed GUID.
            // For COM clients they will ask for IUknown, so we will just return the pointer to the IUknown
            // interface of the service (that we know from the dictionary).
            // For managed clients they will usually ask for the managed GUID, so we need to find the IUknown 
            // of the service just retrieved from the dictionary, and then QI it for the managed GUID.

            // Initialize output params.
            ppvObject = IntPtr.Zero;
            int hr = VSConstants.S_OK;

            ServiceData serviceInstanceData = null;
            // services is null after Dispose, so lookups then return E_NOINTERFACE.
            if (this.services != null && this.services.ContainsKey(guidService))
            {
                serviceInstanceData = this.services[guidService];
            }
            
            if (serviceInstanceData == null)
            {
                // We don't have that service, return failure code.
                return VSConstants.E_NOINTERFACE;
            }

            //Check if the requested iid is iunknown. In that case simply return the pointer.
            //Otherwise do a QueryInterface for the iid.
            if (riid.Equals(NativeMethods.IID_IUnknown))
            {
                // GetIUnknownForObject adds a reference that passes to the caller, who must
                // release it.
                ppvObject = Marshal.GetIUnknownForObject(serviceInstanceData.ServiceInstance);
            }
            else
            {
                IntPtr pUnknown = IntPtr.Zero;
                try
                {
                    pUnknown = Marshal.GetIUnknownForObject(serviceInstanceData.ServiceInstance);
                    hr = Marshal.QueryInterface(pUnknown, ref riid, out ppvObject);
                }
                finally
                {
                    // On success QueryInterface added its own reference for ppvObject. The
                    // temporary IUnknown reference is released here whether or not the call
                    // succeeded.
                    if (pUnknown != IntPtr.Zero)
                        Marshal.Release(pUnknown);
                }

            }
            return hr;
        }
        #endregion

        #region IDisposable Members
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region methods

        public void AddService(Type serviceType, object serviceInstance, bool shouldDisposeServiceInstance)
        {
            ServiceData data = new ServiceData(serviceType, serviceInstance, null, shouldDisposeServiceInstance);
            this.AddService(data);
        }

        public void AddService(Type serviceType, ServiceCreatorCallback callback, bool shouldDisposeServiceInstance)
        {
            ServiceData data = new ServiceData(serviceType, null, callback, shouldDisposeServiceInstance);
            this.AddService(data);
        }

        /// <summary>
        /// Keyed by Type.GUID, so a second type with the same GUID throws
        /// InvalidOperationException. Recreates the dictionary if Dispose set it to null.
        /// </summary>
        private void AddService(ServiceData data)
        {
            if (services == null)
                services = new Dictionary<Guid, ServiceData>();

            // A service can only be added once.
            if (services.ContainsKey(data.Guid))
                throw new InvalidOperationException();

            services.Add(data.Guid, data);
        }

        /// <summary>
        /// Removing does not dispose the service; unknown types are ignored.
        /// </summary>
        public void RemoveService(Type serviceType)
        {
            if (serviceType == null)
                throw new ArgumentNullException("serviceType");
            if (this.services.ContainsKey(serviceType.GUID))
                this.services.Remove(serviceType.GUID);
        }
        #endregion 

        #region helpers
        /// <summary>
        /// Runs once. With disposing false it only marks the object disposed and leaves the
        /// services alone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.isDisposed)
            {
                lock (Mutex)
                {
                    if (disposing && this.services != null)
                    {
                        foreach (ServiceData data in this.services.Values)
                        {
                            data.Dispose();
                        }
                        this.services.Clear();
                        this.services = null;
                    }
                    this.isDisposed = true;
                }
            }
        }
            
        #endregion
    }
}
