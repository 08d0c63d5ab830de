/*
 * Reads an XML settings file into two lookup tables keyed by "group/name" strings and returns
 * values from them by key. The XMLConfig constructor loads the document, finds the root Settings
 * element, and walks the children of each group element under it. A child named config has its own
 * children stored as plain string values, while any other non-comment child becomes a
 * YarpConnection holding three port strings. All parsing happens in the constructor, so the lookup
 * methods only see what it loaded, and they throw XMLConfigException for unknown keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace XMLConfigReader
{
    public class YarpConnection
    {
        public string groupName = "";
        public string name = "";
        public string inPort = "";
        public string srcPort = "";
        public string outPort = "";
        /// <summary>
        /// Key used in the connection table, e.g. group "arm" and name "left" give "arm/left".
        /// </summary>
        public string IndexName
        {
            get
            {
                return this.groupName + '/' + this.name;
            }
        }


        public override string ToString()
        {
            return this.groupName + '/' + this.name + ": in-port=" + this.inPort + "; srcPort=" + this.srcPort + "; outPort=" + this.outPort;
        }
    }

    public class XMLConfigException : Exception {
        public XMLConfigException(string msg) : base(msg) {}
    }

    public class XMLConfig
    {
                
        /// <summary>
        /// Keyed by YarpConnection.IndexName; a repeated group/name pair makes Dictionary.Add throw
        /// ArgumentException while loading.
        /// </summary>
        private Dictionary<string, YarpConnection> _yarpConnections;
        /// <summary>
        /// Keyed by group name, a slash, then the element name of a field inside a config element;
        /// the value is that field's inner text.
        /// </summary>
        private Dictionary<string, string> _config;
        
        
        //load xml file here and any given parameters
        public XMLConfig(string xmlfile)
        {
            _yarpConnections = new Dictionary<string, YarpConnection>();
            _config = new Dictionary<string, string>();

            //xmlfile is the configfile name and directory location
            XmlDocument XMLdocument = new XmlDocument();

            //read xml file
            XmlTextReader XMLreader = new XmlTextReader(xmlfile);
            // A null resolver stops the reader from fetching external resources such as DTDs
            // referenced by the file.
            XMLreader.XmlResolver = null;


            try
            {
                // Advances the reader to its first node; Load then builds the document from that
                // position.
                XMLreader.Read();
                XMLdocument.Load(XMLreader);
            }
            finally
            {
                // Runs even when parsing throws, so the file is released either way.
                XMLreader.Close();
            }

            //root node - Settings
            XmlNode XMLnodeCurrent = XMLdocument.SelectSingleNode("Settings");
            
            // Only a root element named exactly Settings matches; anything else ends loading here.
            if (XMLnodeCurrent == null)
            {
                throw new XMLConfigException("No root node found");
            }
            
            // all other nodes
            XmlNodeList XMLnodes = XMLnodeCurrent.ChildNodes;

            // go over the node list to get config params
            
            foreach (XmlNode node in XMLnodes)
            {
                string sensor = node.Name;
                XmlNodeList configList = node.ChildNodes;
                
                foreach (XmlNode config in configList)
                {
                    if (config.NodeType == XmlNodeType.Comment)
                    {
                        continue;
                    }

                    // The name check is case-sensitive, so an element named Config is treated as a
                    // connection.
                    if (config.Name.Equals("config"))
                    {                        
                        addConfig(config, sensor);
                    }
                    else
                    {
                        addYarpConnection(config, sensor);
                    }
                }
            }
            
        }


        void addConfig(XmlNode node, string groupName)
        {
            // get all children
            XmlNodeList fields = node.ChildNodes;

            
            string name;

            foreach (XmlNode field in fields)
            {
                if (field.NodeType == XmlNodeType.Comment)
                {
                    continue;
                }

                name = groupName + '/' + field.Name;                
                // Add throws ArgumentException if a field name repeats within one group, e.g. two
                // config blocks in the same group that both contain a rate element.
                _config.Add(name, field.InnerText);
            }
        }

        // create a yarp connection and add it to our dictionary
        YarpConnection addYarpConnection(XmlNode node, string groupName)
        {

            if (node == null) {
                throw new XMLConfigException("sensor node expected");
            }

            YarpConnection yc = new YarpConnection();

            // set our group and our sensor name
            yc.groupName = groupName;
            // A name attribute overrides the element name, letting two connection elements of the
            // same type coexist in one group under different keys.
            XmlAttribute nameNode = node.Attributes["name"];

            if (nameNode == null)
            {
                yc.name = node.Name;
            }
            else
            {
                yc.name = nameNode.Value;
            }

            // set our ports
            XmlNode port = node.SelectSingleNode("in-port");
            // An absent port element leaves that field as the empty string it was initialised
            // with.
            if (port != null) yc.inPort = port.InnerText;

            port = node.SelectSingleNode("src-port");
            if (port != null) yc.srcPort = port.InnerText;

            port = node.SelectSingleNode("out-port");
            if (port != null) yc.outPort = port.InnerText;

            _yarpConnections.Add(yc.IndexName, yc);

            return yc;
        }


        

        //gets the full yarpconnection out of the list include group.
        public YarpConnection  GetYarpConnection(string name)
        {            
            YarpConnection yc = null;
            
            // The name must be the full "group/name" key, not the connection name alone.
            if(_yarpConnections.TryGetValue(name, out yc)) {
                return yc;
            }

            throw new XMLConfigException("Could not find the path " + name + " in the config file");
        }

        public enum YarpConnectionField { inPort, srcPort, outPort };
        // get a port from a yarp connection. 
        // gets the full yarpconnection out by its setting name
        public string GetYarpConnectionPort(string name, YarpConnectionField field)
        {
            YarpConnection yc = GetYarpConnection(name);
            if (yc == null) return null;
            


            switch (field)
            {
                case YarpConnectionField.inPort:
                    return yc.inPort;
                case YarpConnectionField.srcPort:
                    return yc.srcPort;
                case YarpConnectionField.outPort:
                    return yc.outPort;
            }

            // Reached only for a value outside the three named members, such as an integer cast to
            // the enum.
            throw new XMLConfigException("unexpected field type request");
        }


        public string GetConfig(string name)
        {
            string value = null;

            // Expects the same "group/field" form built by addConfig, e.g. "camera/rate".
            if (_config.TryGetValue(name, out value)) {
                return value;
            }

            throw new XMLConfigException("Could not find the config path " + name + " in the config file");
        }
    }
    
}
