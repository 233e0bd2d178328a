/*
 * Extension methods that run an XPath query against an HTML node or document and return the first
 * match, one of its texts, or all matches. The overloads taking a node first copy the node's outer
 * HTML into a fresh HtmlDocument, so the query sees only that node's markup and any node returned
 * belongs to the copy rather than to the original tree. In both GetAttr overloads, attr picks what
 * is read from the first match. defValue is returned for a null input, for no match, or for a
 * missing attribute.
 */
using quadaDex;
using HtmlAgilityPack;
namespace HtmlAgilityPack
{
    public static class HtmlVarExtension
    {
        /// <summary>
        /// 取xpath属性节点
        /// </summary>
        /// <param name="original"></param>
        /// <param name="xpath"></param>
        /// <param name="attr">指定属性名；-1表示内部Html；-2=>Html；为空表示取得节点值（带HTML代码的自动解码） </param>
        /// <returns></returns>
        public static string GetAttr(this HtmlNode original, string xpath, string attr, string defValue)
        {
            if (original == null) return defValue;

            // Reparsing scopes the query: an XPath such as //a then finds only links inside this
            // node, whereas on the original node it would search the whole page. The cost is a
            // full parse of the markup on every call.
            HtmlDocument html = new HtmlDocument();
            html.LoadHtml(original.OuterHtml);
            var list = html.DocumentNode.SelectNodes(xpath);
            if (list != null && list.Count > 0)
            {
                // Selector codes: an empty string gives the HTML-decoded inner text, "-1" the
                // inner HTML, "-2" the outer HTML, and anything else is taken as an attribute
                // name. For <a href="x">A&amp;B</a>, an empty attr yields A&B and "href" yields x.
                if (attr.Length == 0)
                {
                    return System.Web.HttpUtility.HtmlDecode(list[0].InnerText);
                }
                else if (attr == "-1")
                {
                    return list[0].InnerHtml;
                }
                else if (attr == "-2")
                {
                    return list[0].OuterHtml;
                }
                return list[0].GetAttributeValue(attr, defValue);
            }
            else return defValue;
        }
        /// <summary>
        /// 获取OuterHTML生成HTML对象
        /// </summary>
        /// <param name="original"></param>
        /// <returns></returns>
        public static HtmlDocument GetHtmlDocument(this HtmlNode original)
        {
            if (original == null) return null;

            HtmlDocument html = new HtmlDocument();
            html.LoadHtml(original.OuterHtml);
            return html;
        }
        /// <summary>
        /// 获取节点值
        /// </summary>
        /// <param name="htmlItem"></param>
        /// <param name="xpath"></param>
        /// <returns></returns>

        public static string GetAttr(this HtmlDocument htmlItem, string xpath, string attr, string defValue)
        {
            if (htmlItem == null) return defValue;
            // Same selector rules as the node overload, but the query runs on the given document
            // directly, so nothing is reparsed and // reaches the whole document.
            var list = htmlItem.DocumentNode.SelectNodes(xpath);
            if (list != null && list.Count > 0)
            {
                if (attr.Length == 0)
                {
                    return System.Web.HttpUtility.HtmlDecode(list[0].InnerText);
                }
                else if (attr == "-1")
                {
                    return list[0].InnerHtml;
                }
                else if (attr == "-2")
                {
                    return list[0].OuterHtml;
                }
                return list[0].GetAttributeValue(attr, defValue);
            }
            else return defValue;
        }
        /// <summary>
        /// 返回节点
        /// </summary>
        /// <param name="htmlDoc"></param>
        /// <param name="xpath"></param>
        /// <returns></returns>
        public static HtmlNode GetHtmlNode(this HtmlDocument htmlDoc, string xpath)
        {
            // htmlDoc is used without a null check, so callers must pass a loaded document. Only
            // the first match is returned, and null when nothing matches.
            var list = htmlDoc.DocumentNode.SelectNodes(xpath);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            else return null;
        }
        /// <summary>
        /// 返回节点，把node作为document去查找数据
        /// </summary>
        /// <param name="node"></param>
        /// <param name="xpath"></param>
        /// <returns></returns>
        public static HtmlNode GetHtmlNode(this HtmlNode node, string xpath)
        {
            if (node == null) {
                return null;
            }
            HtmlDocument htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(node.OuterHtml);
            var list = htmlDoc.DocumentNode.SelectNodes(xpath);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            else return null;
        }
        public static HtmlNodeCollection GetHtmlNodes(this HtmlNode node, string xpath)
        {
            if (node == null)
            {
                return null;
            }
            HtmlDocument htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(node.OuterHtml);
            // The collection comes straight from SelectNodes on the copy, so callers must handle a
            // null result when nothing matches, as the other methods here do.
            return htmlDoc.DocumentNode.SelectNodes(xpath);
        }
    }
}
