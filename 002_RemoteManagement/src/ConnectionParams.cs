/*
 * Holds connection settings for one remote call as public fields: proxy use, address, port, URL,
 * method choice, TLS, payload and operation.
 */
using System;

namespace RemoteManagement
{
    class ConnectionParams
    {
        public bool proxy = false;
        public String IP = String.Empty;
        public String port = String.Empty;
        public String http =String.Empty;
        public bool GETMethod = true;
        public bool TLS = true;

        public String data =String.Empty;
        public String operation= String.Empty;


        
    }
}
