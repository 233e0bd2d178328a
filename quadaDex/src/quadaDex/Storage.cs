/*
 * Holds one XML document whose root element contains "list" elements, each a record told apart by
 * an attribute value, and reads and writes attributes on those records. A select or add call sets
 * the current node, and the SetAttrValue and GetAttrValue overloads then act on that node, so one
 * of them must run first. Most members catch exceptions and report 1 for success and 0 for
 * failure, or return a caller-given default. A failed load resets the document to an empty root so
 * that later "root/list" queries still have a root to search.
 */
using System;
using System.IO;
using System.Xml;

namespace quadaDex
{
	public class Storage
	{
		/// <summary>
		/// Starts empty; each constructor loads it, so a Storage never has a document without a
		/// root.
		/// </summary>
		private XmlDocument xmlDoc = new XmlDocument();
		/// <summary>
		/// The current node, set by SelectNode, SelectNode2, SelectNode3, AddNode2 and
		/// AddNodeBefore, moved by InsertAfter and InsertBefore, and removed by DeleteNode.
		/// </summary>
		private XmlNode xmlNode;
		/// <summary>
		/// The same current node typed as an element; setters and getters use it, and it is null
		/// when nothing is selected.
		/// </summary>
		private XmlElement element;

		public Storage()
		{
			string sxml = "<root></root>";
			this.xmlDoc.LoadXml(sxml);
		}

		/// <summary>
		/// Text that is not well-formed XML silently gives an empty root; only LoadFromXMLText
		/// reports that failure.
		/// </summary>
		public Storage(string XMLText)
		{
			try
			{
				this.xmlDoc.LoadXml(XMLText);

			}
			catch
			{
				this.xmlDoc.LoadXml("<root></root>");

			}
		}

		public int LoadFromXMLText(string XMLText)
		{
			try
			{
				this.xmlDoc.LoadXml(XMLText);
				return 1;
			}
			catch
			{
				this.xmlDoc.LoadXml("<root></root>");
				return 0;
			}
		}

		public int LoadEmptyXMLText()
		{
			try
			{
				this.xmlDoc.LoadXml("<root></root>");
				return 1;
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// On any failure, such as a missing file or bad XML, the document falls back to an empty
		/// root and 0 is returned.
		/// </summary>
		public int LoadFromFile(string FilePath)
		{
			try
			{

				this.xmlDoc.Load(FilePath);
				return 1;
			}
			catch
			{
				this.xmlDoc.LoadXml("<root></root>");
				return 0;
			}
		}

		public int SaveToFile(string sFilePath)
		{
			try
			{

				// GetDirectoryName gives "" for a bare file name, so no directory is created and
				// the file is saved relative to the working directory.
				if (Path.GetDirectoryName(sFilePath) != "" && !Directory.Exists(Path.GetDirectoryName(sFilePath)))
				{
					Directory.CreateDirectory(Path.GetDirectoryName(sFilePath));
				}
				this.xmlDoc.Save(sFilePath);
				return 1;
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Builds an XPath string literal, since XPath 1.0 has no escape character. "abc" becomes
		/// 'abc', it's becomes "it's", and a'b"c, which holds both quote kinds, becomes
		/// concat('a',"'",'b"c').
		/// </summary>
		private static string ToXPathLiteral(string value)
		{
			if (value == null)
			{
				value = "";
			}
			if (!value.Contains("'"))
			{
				return "'" + value + "'";
			}
			if (!value.Contains("\""))
			{
				return "\"" + value + "\"";
			}
			return "concat('" + value.Replace("'", "',\"'\",'") + "')";
		}

		public int HaveNode(string AttrName, string sValue)
		{
			try
			{

				XmlNode MyXmlNode = null;
				// AttrName is joined into the query as written, so a name that is not a valid
				// attribute name makes the query throw, and 0 is returned.
				MyXmlNode = this.xmlDoc.SelectSingleNode("root/list[@" + AttrName + "=" + ToXPathLiteral(sValue) + "]");

				if (MyXmlNode == null)
				{
					return 0;
				}

				return 1;
			}
			catch
			{
				return 0;
			}


		}

		public int SelectNode(string AttrName, string sValue)
		{
			try
			{

				// Cleared first, so a lookup that throws still leaves no element selected and
				// later setters return 0.
				this.element = null;
				this.xmlNode = this.xmlDoc.SelectSingleNode("root/list[@" + AttrName + "=" + ToXPathLiteral(sValue) + "]");

				this.element = (XmlElement)xmlNode;
				if (this.element == null)
				{
					return 0;
				}
				return 1;
			}
			catch
			{
				return 0;
			}
		}

		//如果找不到此节点,那么就创建
		public int SelectNode2(string AttrName, string sValue)
		{
			try
			{
				this.element = null;
				// Find-or-create: a missing record is appended with this one attribute and becomes
				// the current node.
				this.xmlNode = this.xmlDoc.SelectSingleNode("root/list[@" + AttrName + "=" + ToXPathLiteral(sValue) + "]");
				this.element = (XmlElement)this.xmlNode;
				if (this.element == null)
				{
					//如果节点不存在
					return this.AddNode2(AttrName, sValue);
				}
				else
				{
					return 1;
				}
			}
			catch
			{
				return 0;
			}
		}
		//选择指定位置的节点,这种需要根据索引来查找时使用
		public int SelectNode3(XmlNode m_xmlNode)
		{
			try
			{
				this.element = null;
				this.xmlNode = m_xmlNode;
				// A null node passes the cast and gives 0; a node that is not an element makes the
				// cast throw, which is also caught as 0.
				this.element = (XmlElement)this.xmlNode;
				if (this.element == null)
				{
					return 0;
				}
				return 1;
			}
			catch
			{
				return 0;
			}
		}

		//选择设置节点
		public int SelectNodeBySet()
		{
			return SelectNode2("id", "Setting");
		}
		/// <summary>
		/// The index is XPath's 1-based position. The current node is placed after that list
		/// element, and a node already in the tree is moved rather than copied. With no match
		/// XmlNode.InsertAfter puts it first, and InsertBefore appends it last. Neither method
		/// catches exceptions.
		/// </summary>
		public XmlNode InsertAfter(int index)
		{
			XmlNode xn = xmlDoc.SelectSingleNode("root");


			XmlNode refChild = xmlDoc.SelectSingleNode("root//list[" + index.ToString() + "]");
			return xn.InsertAfter(xmlNode, refChild);
		}
		public XmlNode InsertBefore(int index)
		{
			XmlNode xn = xmlDoc.SelectSingleNode("root");


			XmlNode refChild = xmlDoc.SelectSingleNode("root//list[" + index.ToString() + "]");
			return xn.InsertBefore(xmlNode, refChild);
		}
		public int GetSelectNodeCount(string AttrName, string sValue)
		{
			try
			{
				return xmlDoc.SelectNodes("root/list[@" + AttrName + "=" + ToXPathLiteral(sValue) + "]").Count;
			}
			catch
			{
				return 0;
			}
		}
		public int GetNodeCount()
		{
			try
			{
				return xmlDoc.SelectNodes("root/list").Count;
			}
			catch
			{
				return 0;
			}
		}
		/// <summary>
		/// Any text that does not parse as an int gives defValue.
		/// </summary>
		private int ConvertInt(string str, int defValue)
		{
			try
			{
				return Convert.ToInt32(str);
			}
			catch
			{
				return defValue;
			}
		}
		/// <summary>
		/// Counts records whose AttrName equals sValue and whose AttrName2, read as an int, stands
		/// in Relation to sValue2. Records without AttrName2 never count. An unparsable value
		/// compares as 0, so with Relation "&lt;" and sValue2 5 the value "abc" is counted. An
		/// unknown Relation counts nothing.
		/// </summary>
		public int GetSelectNodeCount(string AttrName, string sValue, string AttrName2, string Relation, int sValue2)
		{
			try
			{
				XmlNodeList xnl = xmlDoc.SelectNodes("root/list[@" + AttrName + "=" + ToXPathLiteral(sValue) + "]");
				int ReturnValue = 0;
				for (int i = 0; i < xnl.Count; i++)
				{
					//获取附加的属性
					XmlAttribute xa = xnl.Item(i).Attributes[AttrName2];
					if (xa != null)
					{
						switch (Relation)
						{
							case "<":
								{
									if (ConvertInt(xa.Value, 0) < sValue2)
									{ ReturnValue++; }
									break;
								}
							case ">":
								{
									if (ConvertInt(xa.Value, 0) > sValue2)
									{
										ReturnValue++;
									}
									break;
								}
							case "=":
								{
									if (ConvertInt(xa.Value, 0) == sValue2)
									{ ReturnValue++; }
									break;
								}
							case "<>":
								{
									if (ConvertInt(xa.Value, 0) != sValue2)
									{ ReturnValue++; }
									break;
								}
							case ">=":
								{
									if (ConvertInt(xa.Value, 0) >= sValue2)
									{ ReturnValue++; }
									break;
								}
							case "<=":
								{
									if (ConvertInt(xa.Value, 0) <= sValue2)
									{ ReturnValue++; }
									break;
								}
							default:
								break;
						}
					}
				}
				return ReturnValue;
			}
			catch
			{
				return 0;
			}
		}

		//SetAttrValue 函数用于设置属性值，需要调用SelectNode方法先定位到指定节点，否则会返回0表示设置失败
		//当属性已存在时，该函数会更新属性值
		public int SetAttrValue(string strName, string strValue)
		{
			try
			{
				// With no selection element is null; the exception is caught and 0 is returned. An
				// existing attribute is overwritten.
				this.element.SetAttribute(strName, strValue);
				return 1;
			}
			catch
			{
				return 0;
			}
		}
		public int SetAttrValue(string strName, Boolean strValue)
		{
			try
			{
				// Booleans are stored as "1" or "0", the form GetAttrValueByBool reads back.
				string sValue = "0";
				if (strValue)
				{
					sValue = "1";

				}
				this.element.SetAttribute(strName, sValue);
				return 1;
			}
			catch
			{
				return 0;
			}
		}
		public int SetAttrValue(string strName, int strValue)
		{
			try
			{
				this.element.SetAttribute(strName, strValue.ToString());
				return 1;
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// This overload returns a long, still 1 or 0.
		/// </summary>
		public long SetAttrValue(string strName, long strValue)
		{
			try
			{
				this.element.SetAttribute(strName, strValue.ToString());
				return 1;
			}
			catch
			{
				return 0;
			}
		}

		public int SetAttrValue(string strName, decimal strValue)
		{
			try
			{
				this.element.SetAttribute(strName, strValue.ToString());
				return 1;
			}
			catch
			{
				return 0;
			}
		}

		public int SetAttrValue(string strName, double strValue)
		{
			try
			{
				this.element.SetAttribute(strName, strValue.ToString());
				return 1;
			}
			catch
			{
				return 0;
			}
		}
		public int SetAttrValue(string strName, DateTime strValue)
		{
			try
			{
				this.element.SetAttribute(strName, strValue.ToDateTimeStr());
				return 1;
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// 获取指定属性值
		/// </summary>
		public string GetAttrValue(string strNode)
		{
			try
			{
				if (this.element == null)
				{
					return "";
				}
				return this.element.GetAttribute(strNode);
			}
			catch
			{
				return "";
			}
		}

		public string GetAttrValueByBase64(string strNode, string defValue)
		{
			try
			{
				if (this.element == null)
				{
					return defValue;
				}
				string txtstr = this.element.GetAttribute(strNode);
				Strings Str = new Strings();
				string retstr = Str.Base64ToStr(txtstr);
				// An empty decoded result is treated as missing and gives defValue.
				if (retstr == "")
				{
					return defValue;
				}
				return retstr;

			}
			catch
			{
				return defValue;
			}
		}

		public bool GetAttrValue(string strNode, bool defValue)
		{
			return GetAttrValueByBool(strNode, defValue);
		}

		public int GetAttrValue(string strNode, int defValue)
		{
			return GetAttrValueByInt(strNode, defValue);
		}

		//带范围
		public int GetAttrValue(string strNode, int min, int max, int defValue)
		{

			int iValue = GetAttrValueByInt(strNode, defValue);

			if (iValue >= min && iValue <= max)
			{
				return iValue;
			}

			return defValue;
		}

		public long GetAttrValue(string strNode, long defValue)
		{
			try
			{
				// No null check here: with nothing selected the NullReferenceException is caught
				// and defValue is returned, as it is for a missing or empty attribute.
				string strValue = this.element.GetAttribute(strNode);
				return Convert.ToInt64(strValue);

			}
			catch
			{
				return defValue;
			}
		}

		//也可用于判断属性是否存在,因为如果不存在则返回的是defValue
		public decimal GetAttrValue(string strNode, decimal defValue)
		{
			return GetAttrValueByDecimal(strNode, defValue);
		}

		public double GetAttrValue(string strNode, double defValue)
		{
			try
			{
				string strValue = this.element.GetAttribute(strNode);
				return Convert.ToDouble(strValue);
			}
			catch
			{
				return defValue;
			}
		}

		public DateTime GetAttrValue(string strNode, DateTime defValue)
		{
			return GetAttrValueByDate(strNode, defValue);
		}

		/// <summary>
		/// 获取全部属性名
		/// </summary>
		public string[] GetAttrNames()
		{
			try
			{
				if (this.element == null)
				{
					// Null, not an empty array, means no record is selected.
					return null;
				}
				string[] names = new string[this.element.Attributes.Count];

				for (int i = 0; i < names.Length; i++)
				{
					names[i] = this.element.Attributes.Item(i).Name;
				}

				return names;
			}
			catch
			{
				return null;
			}


		}
		//用于获取属性值 ,如果属性不存在,则返回指定值
		public string GetAttrValue(string strNode, string defValue)
		{
			try
			{
				if (this.element == null)
				{
					return defValue;
				}
				// GetAttribute returns "" for a missing attribute, so an attribute stored empty
				// also gives defValue and cannot be told apart from a missing one.
				string strValue = this.element.GetAttribute(strNode);
				if (strValue == "")
				{
					return defValue;
				}
				return strValue;
			}
			catch
			{
				return defValue;
			}
		}

		/// <summary>
		/// 获取指定属性值 -int
		/// </summary>
		public int GetAttrValueByInt(string strNode, int defValue)
		{
			try
			{
				if (this.element == null)
				{
					return defValue;
				}
				string strValue = this.element.GetAttribute(strNode);

				// A missing attribute gives "", which Convert.ToInt32 rejects, so defValue is
				// returned.
				return Convert.ToInt32(strValue);
			}
			catch
			{
				return defValue;
			}
		}

		/// <summary>
		/// 获取指定属性值 -decimal
		/// </summary>
		public decimal GetAttrValueByDecimal(string strNode, decimal defValue)
		{
			try
			{
				if (this.element == null)
				{
					return defValue;
				}
				string strValue = this.element.GetAttribute(strNode);

				return Convert.ToDecimal(strValue);
			}
			catch
			{
				return defValue;
			}
		}

		/// <summary>
		/// 获取指定属性值 -bool
		/// </summary>
		public bool GetAttrValueByBool(string strNode, bool defValue)
		{

			try
			{
				if (this.element == null)
				{
					return defValue;
				}

				//判断属性是否存在 ,如果没有这个属性 ,则返回默认值
				if (!this.element.HasAttribute(strNode))
				{
					return defValue;
				}


				string strValue = this.element.GetAttribute(strNode);
				if (strValue == "1")
				{
					return true;
				}
				return false;
			}
			catch
			{
				return defValue;
			}
		}

		public DateTime GetAttrValueByDate(string strNode, DateTime defValue)
		{
			try
			{
				if (this.element == null)
				{
					return defValue;
				}
				string strValue = this.element.GetAttribute(strNode);

				return Convert.ToDateTime(strValue);
			}
			catch (Exception)
			{
				return defValue;
			}
		}
		/// <summary>
		///	 获取根节点
		/// </summary>
		public XmlNode GetXmlRoot()
		{
			return this.xmlDoc.DocumentElement;
		}

		/// <summary>
		///	 获取根节点下的所有list节点
		/// </summary>
		public XmlNodeList GetList()
		{
			try
			{
				// Selects list children of whatever the document element is, whatever its name,
				// unlike the "root/list" queries.
				return xmlDoc.DocumentElement.SelectNodes("child::list");
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		///	 获取根节点下的指定xpath节点
		/// </summary>
		public XmlNodeList GetList(string xpath)
		{
			try
			{
				// The XPath runs relative to the document element; an invalid expression gives
				// null.
				return xmlDoc.DocumentElement.SelectNodes(xpath);
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		///	 添加新节点
		/// </summary>
		public int AddNode(string strName, string strValue)
		{
			try
			{
				XmlNode xn = this.xmlDoc.SelectSingleNode("root");

				// The new record is appended but the current selection is left unchanged; use
				// AddNode2 to select it.
				XmlNode xnlist = xmlDoc.CreateElement("list");
				xn.AppendChild(xnlist);
				XmlElement el = (XmlElement)xnlist;
				el.SetAttribute(strName, strValue);
				return 1;
			}
			catch
			{
				return 0;
			}

		}
		public int AddNode2(string strName, string strValue)
		{
			try
			{
				XmlNode xn = this.xmlDoc.SelectSingleNode("root");

				this.xmlNode = xmlDoc.CreateElement("list");
				xn.AppendChild(this.xmlNode);
				this.element = (XmlElement)this.xmlNode;
				this.element.SetAttribute(strName, strValue);
				return 1;
			}
			catch
			{
				return 0;
			}

		}
		//添加设置节点
		public int AddNodeBySet()
		{
			return AddNode2("id", "Setting");
		}


		public int AddNodeBefore(string strName, string strValue, XmlNode xn)
		{
			try
			{
				XmlNode xn2 = this.xmlDoc.SelectSingleNode("root");
				this.xmlNode = xmlDoc.CreateElement("list");
				// With xn null, XmlNode.InsertBefore appends the new record at the end.
				xn2.InsertBefore(this.xmlNode, xn);
				this.element = (XmlElement)this.xmlNode;
				this.element.SetAttribute(strName, strValue);
				return 1;
			}
			catch
			{
				return 0;
			}
		}
		/// <summary>
		///	 获取当前节点
		/// </summary>
		public XmlNode GetNowXMLNode()
		{
			return this.xmlNode;
		}


		/// <summary>
		///	 删除当前节点
		/// </summary>
		public int DeleteNode()
		{
			try
			{
				// Only a direct child of the document element can be removed; with nothing
				// selected this throws, 0 is returned and the fields stay as they were.
				GetXmlRoot().RemoveChild(this.xmlNode);
				this.xmlNode = null;
				this.element = null;
				return 1;

			}
			catch
			{
				return 0;
			}

		}

		/// <summary>
		///	 获取XML内容
		/// </summary>
		public string GetXMLText()
		{
			// Returns the full serialized markup, the text that LoadFromXMLText and the string
			// constructor accept.
			return xmlDoc.OuterXml;

		}

		/// <summary>
		///	 获取XML内容
		/// </summary>
		public string XMLText
		{
			get
			{
				return xmlDoc.OuterXml;
			}
		}

		public string GetText()
		{
			// InnerText joins only the text content of nodes; attribute values, where records keep
			// their data, are not included.
			return this.xmlDoc.InnerText;
		}
		public string Text
		{
			get
			{
				return this.xmlDoc.InnerText;
			}
		}
	}
}
