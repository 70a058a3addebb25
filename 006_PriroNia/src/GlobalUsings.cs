// The namespaces the .NET 6 project imported implicitly; net48 needs them named.
global using System;
global using System.IO;
global using System.Windows.Forms;
