/*
 * A small XML tree model of text and element nodes that can be written back out as indented XML. A
 * node given a parent at construction adds itself to that parent's child list, so a tree is built
 * by constructing nodes top-down. Output walks the tree depth-first, adding one tab per level and
 * putting each text node on its own line. Attribute values are escaped, but element names and text
 * are written as they are.
 */
namespace MiniXML
{
	using System.Collections.Generic;

	[System.Serializable]
	public struct XMLAttribute
	{
		public string name;
		public string value;


		public XMLAttribute(string name) : this(name, string.Empty) { }


		public XMLAttribute(string name, string value)
		{
			this.name = name;
			this.value = value;
		}

		
		/// <summary>
		/// Gives only the value, so converting an attribute to a string drops its name.
		/// </summary>
		public override string ToString()
		{
			return this.value;
		}
	}


	public abstract class XMLNode
	{
		public abstract string value { get; set; }
		public abstract XMLNodeType type { get; }
		public abstract XMLNode Parent { get; }
		public abstract List<XMLNode> Children { get; set; }
		public abstract Dictionary<string, string> Attributes { get; set; }

		/// <summary>
		/// Appends this node's text to output, indented by depth tabs; elements recurse into their
		/// children at depth + 1.
		/// </summary>
		internal abstract void ToXMLString(ref string output, int depth = 0);
	}


	[System.Serializable]
	public class XMLText : XMLNode
	{
		protected string valueString;
		protected XMLNode parentNode;


		public XMLText(string text, XMLNode parent)
		{
			this.valueString = text;
			this.parentNode = parent;

			if (parent != null)
			{
				// The parent must expose a non-null Children list; an XMLText parent returns null
				// there, so passing one throws.
				parent.Children.Add(this);
			}
		}


		public override string value
		{
			get
			{
				return this.valueString;
			}
			set
			{
				this.valueString = value;
			}
		}

		public override XMLNodeType type
		{
			get { return XMLNodeType.Text; }
		}

		public override XMLNode Parent
		{
			get { return this.parentNode; }
		}

		/// <summary>
		/// Text nodes have no children or attributes: the getters return null and the setters
		/// ignore the value.
		/// </summary>
		public override List<XMLNode> Children
		{
			get { return null; }
			set { }
		}

		public override Dictionary<string, string> Attributes
		{
			get
			{
				return null;
			}
			set {}
		}

		public override string ToString()
		{
			return this.valueString;
		}

		/// <summary>
		/// Writes the text on its own line at its depth's indentation.
		/// </summary>
		internal override void ToXMLString(ref string output, int depth = 0)
		{
			output += new string('\t', depth) + this.valueString + "\n";
		}
	}


	[System.Serializable]
	public class XMLElement : XMLNode
	{
		protected string valueString;
		protected XMLNode parentNode;
		protected List<XMLNode> childList;
		protected Dictionary<string, string> attributeList;


		public XMLElement(string name, XMLNode parent) :
			this(name, parent, new List<XMLNode>(), new Dictionary<string, string>())
		{}


		public XMLElement(string name, XMLNode parent, List<XMLNode> children) :
			this(name, parent, children, new Dictionary<string, string>())
		{}


		/// <summary>
		/// The given children list and attribute dictionary are stored as references, not copied,
		/// so later changes made by the caller show up in this element.
		/// </summary>
		public XMLElement(string name, XMLNode parent, List<XMLNode> children, Dictionary<string, string> attributes)
		{
			this.valueString = name;
			this.parentNode = parent;
			this.childList = children;
			this.attributeList = attributes;

			if (parent != null)
			{
				parent.Children.Add(this);
			}
		}


		public override string value
		{
			get
			{
				return this.valueString;
			}
			set 
			{
				this.valueString = value;
			}
		}

		public override XMLNodeType type
		{
			get { return XMLNodeType.Element; }
		}

		public override XMLNode Parent
		{
			get { return this.parentNode; }
		}

		public override List<XMLNode> Children
		{
			get { return this.childList; }
			set { this.childList = value; }
		}

		public override Dictionary<string, string> Attributes
		{
			get
			{
				return this.attributeList;
			}
			set
			{
				this.attributeList = value;
			}
		}


		/// <summary>
		/// Converts this XMLNode to XML
		/// </summary>
		/// <param name="recursive">Whether or not this XMLNode's children should also be converted.</param>
		/// <returns>The string representation of XML.</returns>
		public string ToXMLString(bool recursive = false)
		{
			string result = string.Empty;

			if (recursive)
			{
				this.ToXMLString(ref result);
			}
			else
			{
				// Without recursion the result is a bare self-closing tag of the name, leaving out
				// attributes and children.
				result = "<" + this.valueString + "/>";
			}

			return result;
		}



		internal override void ToXMLString(ref string output, int depth = 0)
		{
			string tabs = string.Empty;
			int childCount = this.childList.Count;

			// Build tabs/indentation
			for (int i = 0; i < depth; ++i)
			{
				tabs += "\t";
			}


			// Handle XMLNodeType
			if (this.type == XMLNodeType.Text)
			{
				output += tabs + this.valueString + "\n";
				return;
			}
			else // XMLNodeType is Element
			{
				output += tabs + "<" + this.valueString;


				// Handle Attributes
				foreach (KeyValuePair<string, string> attribute in this.attributeList)
				{
					// Each pair is written as key="value", the value escaped. Example: id and 3 give ' id="3"'.
					output += " " + attribute.Key + "=\"" + System.Security.SecurityElement.Escape(attribute.Value) + "\"";
				}

				// Handle Children
				if (childCount > 0)
				{
					// Example: an element "a" with one text child "x" at depth 0 writes "<a>\n",
					// then "\tx\n", then "</a>\n".
					output += ">\n";


					// Insert Children
					for (int i = 0; i < childCount; ++i)
					{
						this.childList[i].ToXMLString(ref output, depth + 1);
					}


					// Closing tag
					output += tabs + "</" + this.valueString + ">\n";
				}
				else
				{
					// A childless element closes itself, for example <b id="3" /> followed by a
					// newline.
					output += " />\n";
				}
			}
		}
	}
}
