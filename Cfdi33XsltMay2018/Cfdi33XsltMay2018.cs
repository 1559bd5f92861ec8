/*
 * Walks an XPath node tree with the System.Xml.Xsl query runtime and sends each node to a handler
 * chosen from its node type and qualified name. ee is the dispatcher: it maps the root node or a
 * recognized element to a handler index, calls only that handler, and for any other node either
 * recurses into its children or writes its string value. ed is one such handler, reached when ee
 * sees an element matching the pair (342, 373). ed reads single attributes from the element's
 * matching grandchildren and from the element itself, and passes each as a sequence of at most one
 * node to b or c in a fixed order. All state travels through the XmlQueryRuntime argument: its
 * atomized-name table supplies the names being compared, and its Output receives the text ee
 * writes.
 */
using System.Runtime;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Xsl.Runtime;
public static partial class Cfdi33Xslt {
    /// <summary>
    /// Handler for one element, given as x. It runs four phases in a fixed order, and output order
    /// depends on that order. First, for every (313, 373) grandchild under a (314, 373) child, it
    /// sends attribute 23 and then attribute 21 to b. Next it sends x's own attribute 127 to c.
    /// Then, for every (9, 373) grandchild under a (22, 373) child, it sends attributes 23, 352,
    /// 353 and 21 to b. Last it sends x's attribute 351 to c. The method writes nothing itself; all
    /// output comes from b and c.
    /// </summary>
    private static void ed(XmlQueryRuntime s, XPathNavigator x) {
        XmlQueryOutput o = s.Output;
        // These are value-type iterators. Each one starts as default and only becomes usable after
        // its Create call. The iter7/iter8 pair and the iter23/iter24 pair each drive an outer
        // loop over children and an inner loop over grandchildren.
        ElementContentIterator iter7 = default (ElementContentIterator), iter8 = default (ElementContentIterator);
        // Each attribute lookup has its own sequence and navigator pair, numbered 17–19 and 34–38.
        // They are declared outside the loops so that every pass of a loop can reuse the same
        // objects instead of allocating new ones.
        XmlQueryNodeSequence seq17 = default (XmlQueryNodeSequence);
        XPathNavigator t17t1 = default (XPathNavigator);
        XmlQueryNodeSequence seq18 = default (XmlQueryNodeSequence);
        XPathNavigator t18t1 = default (XPathNavigator);
        XmlQueryNodeSequence seq19 = default (XmlQueryNodeSequence);
        XPathNavigator t19t1 = default (XPathNavigator);
        ElementContentIterator iter23 = default (ElementContentIterator), iter24 = default (ElementContentIterator);
        XmlQueryNodeSequence seq34 = default (XmlQueryNodeSequence);
        XPathNavigator t34t1 = default (XPathNavigator);
        XmlQueryNodeSequence seq35 = default (XmlQueryNodeSequence);
        XPathNavigator t35t1 = default (XPathNavigator);
        XmlQueryNodeSequence seq36 = default (XmlQueryNodeSequence);
        XPathNavigator t36t1 = default (XPathNavigator);
        XmlQueryNodeSequence seq37 = default (XmlQueryNodeSequence);
        XPathNavigator t37t1 = default (XPathNavigator);
        XmlQueryNodeSequence seq38 = default (XmlQueryNodeSequence);
        XPathNavigator t38t1 = default (XPathNavigator);
        // Create takes a local-name index and a namespace index from the runtime's atomized names.
        // An element child of x is visited only when both parts match. If x has no such child, the
        // whole first phase is skipped and b is never called from it.
        iter7.Create(x, s.GetAtomizedName(314), s.GetAtomizedName(373));
        while (iter7.MoveNext()) {
            // For each matching child, this inner loop walks that child's own element children
            // named (313, 373). The loop body therefore runs once per matching grandchild. For
            // example, 2 children with 3 matching grandchildren each give 6 passes and 12 calls to
            // b.
            iter8.Create(iter7.Current, s.GetAtomizedName(313), s.GetAtomizedName(373));
            while (iter8.MoveNext()) {
                XmlQueryRuntime u11 = s;
                // CreateOrReuse hands back a sequence ready for filling, reusing seq17 once it
                // exists. Because it starts each pass afresh, the sequence holds only this pass's
                // attribute and nothing left over from the previous grandchild.
                seq17 = XmlQueryNodeSequence.CreateOrReuse(seq17);
                XmlQueryNodeSequence u10 = seq17;
                // SyncToNavigator yields t17t1 positioned at the current grandchild.
                // MoveToAttribute is then called on t17t1, so the iterator's own position,
                // iter8.Current, is what the next MoveNext advances from.
                t17t1 = SyncToNavigator(t17t1, iter8.Current);
                // MoveToAttribute returns false when the grandchild lacks the attribute. In that
                // case nothing is added, and the sequence passed on is empty.
                if (t17t1.MoveToAttribute(s.GetAtomizedName(23), s.GetAtomizedName(1))) {
                    u10.AddClone(t17t1);
                    u10 = seq17;
                }
                // b is called once per grandchild even when the sequence is empty, so the number
                // of b calls depends on grandchildren found, not on attributes present.
                b(u11, seq17);
                XmlQueryRuntime u15 = s;
                seq18 = XmlQueryNodeSequence.CreateOrReuse(seq18);
                XmlQueryNodeSequence u14 = seq18;
                // This is the same lookup pattern on the same grandchild, now for attribute 21. It
                // always follows the attribute 23 call for that grandchild, never precedes it.
                t18t1 = SyncToNavigator(t18t1, iter8.Current);
                if (t18t1.MoveToAttribute(s.GetAtomizedName(21), s.GetAtomizedName(1))) {
                    u14.AddClone(t18t1);
                    u14 = seq18;
                }
                // At the end of each pass, b has been called twice: first with the attribute 23
                // sequence, then with the attribute 21 sequence.
                b(u15, seq18);
            }
        }
        // The phase-one loops have finished, and this lookup now works on x itself rather than on
        // a descendant. It therefore runs exactly once per call of ed, however many children x
        // has.
        XmlQueryRuntime u18 = s;
        seq19 = XmlQueryNodeSequence.CreateOrReuse(seq19);
        XmlQueryNodeSequence u17 = seq19;
        // This syncs to x, the element ed was called with, so attribute 127 is read from the
        // handled element itself.
        t19t1 = SyncToNavigator(t19t1, x);
        if (t19t1.MoveToAttribute(s.GetAtomizedName(127), s.GetAtomizedName(1))) {
            u17.AddClone(t19t1);
            u17 = seq19;
        }
        // This single-attribute result goes to c rather than b. When x lacks attribute 127, c
        // still receives the empty sequence.
        c(u18, seq19);
        // The second child/grandchild walk selects children named (22, 373) and then their (9,
        // 373) children. Like the first walk, it does nothing when no child matches.
        iter23.Create(x, s.GetAtomizedName(22), s.GetAtomizedName(373));
        while (iter23.MoveNext()) {
            iter24.Create(iter23.Current, s.GetAtomizedName(9), s.GetAtomizedName(373));
            while (iter24.MoveNext()) {
                // For each matching grandchild, four lookups follow in the fixed order 23, 352,
                // 353, 21, and each result goes to b. For example, one child with two
                // grandchildren gives 8 calls to b, in two groups of four.
                XmlQueryRuntime u42 = s;
                seq34 = XmlQueryNodeSequence.CreateOrReuse(seq34);
                XmlQueryNodeSequence u41 = seq34;
                t34t1 = SyncToNavigator(t34t1, iter24.Current);
                if (t34t1.MoveToAttribute(s.GetAtomizedName(23), s.GetAtomizedName(1))) {
                    u41.AddClone(t34t1);
                    u41 = seq34;
                }
                b(u42, seq34);
                XmlQueryRuntime u46 = s;
                seq35 = XmlQueryNodeSequence.CreateOrReuse(seq35);
                XmlQueryNodeSequence u45 = seq35;
                t35t1 = SyncToNavigator(t35t1, iter24.Current);
                // Attribute 352 is read from the same grandchild as the lookup above. Each lookup
                // has its own navigator, so an earlier move onto an attribute does not change
                // where this one starts.
                if (t35t1.MoveToAttribute(s.GetAtomizedName(352), s.GetAtomizedName(1))) {
                    u45.AddClone(t35t1);
                    u45 = seq35;
                }
                b(u46, seq35);
                XmlQueryRuntime u50 = s;
                seq36 = XmlQueryNodeSequence.CreateOrReuse(seq36);
                XmlQueryNodeSequence u49 = seq36;
                t36t1 = SyncToNavigator(t36t1, iter24.Current);
                if (t36t1.MoveToAttribute(s.GetAtomizedName(353), s.GetAtomizedName(1))) {
                    u49.AddClone(t36t1);
                    u49 = seq36;
                }
                b(u50, seq36);
                XmlQueryRuntime u54 = s;
                seq37 = XmlQueryNodeSequence.CreateOrReuse(seq37);
                XmlQueryNodeSequence u53 = seq37;
                t37t1 = SyncToNavigator(t37t1, iter24.Current);
                if (t37t1.MoveToAttribute(s.GetAtomizedName(21), s.GetAtomizedName(1))) {
                    u53.AddClone(t37t1);
                    u53 = seq37;
                }
                // This is the fourth and last b call for the current grandchild; the inner loop
                // then moves on.
                b(u54, seq37);
            }
        }
        // The final phase reads attribute 351 from x itself. It runs once per ed call, after every
        // grandchild of both walks has been handled.
        XmlQueryRuntime u57 = s;
        seq38 = XmlQueryNodeSequence.CreateOrReuse(seq38);
        XmlQueryNodeSequence u56 = seq38;
        t38t1 = SyncToNavigator(t38t1, x);
        if (t38t1.MoveToAttribute(s.GetAtomizedName(351), s.GetAtomizedName(1))) {
            u56.AddClone(t38t1);
            u56 = seq38;
        }
        // This is the last action of ed. Whatever c produces for attribute 351 comes after all
        // output from the earlier phases.
        c(u57, seq38);
    }
    /// <summary>
    /// Dispatcher that decides how a single node is processed. The first switch turns the node's
    /// type and qualified name into an index in case45. The second switch calls the handler for
    /// that index and returns. An index of -1 means no handler applies, and the default path then
    /// handles the node directly, recursing through ee for children.
    /// </summary>
    private static void ee(XmlQueryRuntime s, XPathNavigator navigator) {
        XmlQueryOutput output = s.Output;
        // Handler index for the current node. Values 0–123 come from element name matches and 125
        // from the root node, while -1 means no handler matched.
        int case45;
        // Only Root and Element can produce a non-negative index. All other node types, such as
        // text, attributes and comments, fall to the default case and get -1.
        switch (navigator.NodeType) {
        // The root node always maps to 125 and so to dr, whatever its content.
        case XPathNodeType.Root:
            {
                case45 = 125;
                break;
            }
        // Each branch tests a pair of atomized-name indexes, local name first and namespace
        // second. Only the first matching branch sets case45, and the break leaves the switch at
        // once. An element matches a branch only when both its local name and its namespace agree.
        case XPathNodeType.Element:
            {
                // For example, an element with name pair (342, 373) gets case45 = 123, and the
                // second switch then sends it to ed above.
                if (s.IsQNameEqual(navigator, 342, 373)) {
                    case45 = 123;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 385, 373)) {
                    case45 = 122;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 396, 373)) {
                    case45 = 121;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 395, 373)) {
                    case45 = 120;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 312, 373)) {
                    case45 = 119;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 229, 373)) {
                    case45 = 118;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 108, 373)) {
                    case45 = 117;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 6, 373)) {
                    case45 = 116;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 67, 373)) {
                    case45 = 115;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 65, 373)) {
                    case45 = 114;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 384, 373)) {
                    case45 = 113;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 372, 373)) {
                    case45 = 112;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 175, 369)) {
                    case45 = 111;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 174, 369)) {
                    case45 = 110;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 168, 369)) {
                    case45 = 109;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 6, 369)) {
                    case45 = 108;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 399, 369)) {
                    case45 = 107;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 9, 367)) {
                    case45 = 106;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 8, 367)) {
                    case45 = 105;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 22, 367)) {
                    case45 = 104;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 6, 367)) {
                    case45 = 103;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 400, 367)) {
                    case45 = 102;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 401, 356)) {
                    case45 = 101;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 9, 326)) {
                    case45 = 100;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 313, 326)) {
                    case45 = 99;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 22, 326)) {
                    case45 = 98;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 314, 326)) {
                    case45 = 97;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 342, 326)) {
                    case45 = 96;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 341, 326)) {
                    case45 = 95;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 325, 326)) {
                    case45 = 94;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 402, 326)) {
                    case45 = 93;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 310, 311)) {
                    case45 = 92;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 312, 311)) {
                    case45 = 91;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 229, 311)) {
                    case45 = 90;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 9, 311)) {
                    case45 = 89;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 313, 311)) {
                    case45 = 88;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 403, 311)) {
                    case45 = 87;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 229, 309)) {
                    case45 = 86;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 404, 309)) {
                    case45 = 85;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 405, 406)) {
                    case45 = 84;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 303, 300)) {
                    case45 = 83;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 299, 300)) {
                    case45 = 82;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 407, 300)) {
                    case45 = 81;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 293, 278)) {
                    case45 = 80;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 285, 278)) {
                    case45 = 79;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 282, 278)) {
                    case45 = 78;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 281, 278)) {
                    case45 = 77;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 280, 278)) {
                    case45 = 76;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 67, 278)) {
                    case45 = 75;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 279, 278)) {
                    case45 = 74;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 65, 278)) {
                    case45 = 73;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 408, 278)) {
                    case45 = 72;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 409, 410)) {
                    case45 = 71;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 229, 260)) {
                    case45 = 70;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 259, 260)) {
                    case45 = 69;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 411, 260)) {
                    case45 = 68;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 242, 237)) {
                    case45 = 67;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 241, 237)) {
                    case45 = 66;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 240, 237)) {
                    case45 = 65;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 238, 237)) {
                    case45 = 64;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 236, 237)) {
                    case45 = 63;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 412, 237)) {
                    case45 = 62;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 233, 234)) {
                    case45 = 61;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 413, 234)) {
                    case45 = 60;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 229, 218)) {
                    case45 = 59;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 217, 218)) {
                    case45 = 58;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 216, 179)) {
                    case45 = 57;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 215, 179)) {
                    case45 = 56;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 214, 179)) {
                    case45 = 55;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 183, 179)) {
                    case45 = 54;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 212, 179)) {
                    case45 = 53;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 207, 179)) {
                    case45 = 52;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 206, 179)) {
                    case45 = 51;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 182, 179)) {
                    case45 = 50;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 181, 179)) {
                    case45 = 49;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 180, 179)) {
                    case45 = 48;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 184, 179)) {
                    case45 = 47;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 178, 179)) {
                    case45 = 46;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 414, 179)) {
                    case45 = 45;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 175, 167)) {
                    case45 = 44;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 174, 167)) {
                    case45 = 43;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 168, 167)) {
                    case45 = 42;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 6, 167)) {
                    case45 = 41;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 399, 167)) {
                    case45 = 40;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 108, 158)) {
                    case45 = 39;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 6, 158)) {
                    case45 = 38;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 415, 158)) {
                    case45 = 37;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 153, 151)) {
                    case45 = 36;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 150, 151)) {
                    case45 = 35;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 416, 151)) {
                    case45 = 34;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 417, 418)) {
                    case45 = 33;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 419, 420)) {
                    case45 = 32;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 138, 66)) {
                    case45 = 31;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 71, 66)) {
                    case45 = 30;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 133, 66)) {
                    case45 = 29;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 132, 66)) {
                    case45 = 28;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 130, 66)) {
                    case45 = 27;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 70, 66)) {
                    case45 = 26;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 128, 66)) {
                    case45 = 25;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 69, 66)) {
                    case45 = 24;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 105, 66)) {
                    case45 = 23;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 104, 66)) {
                    case45 = 22;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 112, 66)) {
                    case45 = 21;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 111, 66)) {
                    case45 = 20;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 103, 66)) {
                    case45 = 19;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 68, 66)) {
                    case45 = 18;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 95, 66)) {
                    case45 = 17;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 67, 66)) {
                    case45 = 16;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 75, 66)) {
                    case45 = 15;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 65, 66)) {
                    case45 = 14;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 421, 66)) {
                    case45 = 13;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 49, 50)) {
                    case45 = 12;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 422, 50)) {
                    case45 = 11;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 423, 424)) {
                    case45 = 10;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 39, 40)) {
                    case45 = 9;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 425, 40)) {
                    case45 = 8;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 426, 33)) {
                    case45 = 7;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 427, 428)) {
                    case45 = 6;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 429, 430)) {
                    case45 = 5;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 9, 7)) {
                    case45 = 4;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 8, 7)) {
                    case45 = 3;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 22, 7)) {
                    case45 = 2;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 6, 7)) {
                    case45 = 1;
                    break;
                }
                else if (s.IsQNameEqual(navigator, 400, 7)) {
                    case45 = 0;
                    break;
                }
                else {
                    case45 = -1;
                    break;
                }
            }
        // Non-element, non-root nodes such as text, whitespace, attributes, comments, processing
        // instructions and namespace nodes all reach this case.
        default:
            {
                case45 = -1;
                break;
            }
        }
        // Each numbered case calls one handler with the same runtime and node and returns right
        // away. A node is therefore handled by at most one method, and nothing after the switch
        // runs for it.
        switch (case45) {
        // Indexes follow the reverse of the branch order above, so the last tested pair, (400, 7),
        // gets 0 and is sent to e.
        case 0:
            {
                e(s, navigator);
                return ;
            }
        case 1:
            {
                f(s, navigator);
                return ;
            }
        case 2:
            {
                g(s, navigator);
                return ;
            }
        case 3:
            {
                h(s, navigator);
                return ;
            }
        case 4:
            {
                i(s, navigator);
                return ;
            }
        case 5:
            {
                j(s, navigator);
                return ;
            }
        case 6:
            {
                k(s, navigator);
                return ;
            }
        case 7:
            {
                l(s, navigator);
                return ;
            }
        case 8:
            {
                m(s, navigator);
                return ;
            }
        case 9:
            {
                n(s, navigator);
                return ;
            }
        case 10:
            {
                o(s, navigator);
                return ;
            }
        case 11:
            {
                p(s, navigator);
                return ;
            }
        case 12:
            {
                q(s, navigator);
                return ;
            }
        case 13:
            {
                r(s, navigator);
                return ;
            }
        case 14:
            {
                t(s, navigator);
                return ;
            }
        case 15:
            {
                u(s, navigator);
                return ;
            }
        case 16:
            {
                v(s, navigator);
                return ;
            }
        case 17:
            {
                w(s, navigator);
                return ;
            }
        case 18:
            {
                x(s, navigator);
                return ;
            }
        case 19:
            {
                y(s, navigator);
                return ;
            }
        case 20:
            {
                z(s, navigator);
                return ;
            }
        case 21:
            {
                aa(s, navigator);
                return ;
            }
        case 22:
            {
                ab(s, navigator);
                return ;
            }
        case 23:
            {
                ac(s, navigator);
                return ;
            }
        case 24:
            {
                ad(s, navigator);
                return ;
            }
        case 25:
            {
                ae(s, navigator);
                return ;
            }
        case 26:
            {
                af(s, navigator);
                return ;
            }
        case 27:
            {
                ag(s, navigator);
                return ;
            }
        case 28:
            {
                ah(s, navigator);
                return ;
            }
        case 29:
            {
                ai(s, navigator);
                return ;
            }
        case 30:
            {
                aj(s, navigator);
                return ;
            }
        case 31:
            {
                ak(s, navigator);
                return ;
            }
        case 32:
            {
                al(s, navigator);
                return ;
            }
        case 33:
            {
                am(s, navigator);
                return ;
            }
        case 34:
            {
                an(s, navigator);
                return ;
            }
        case 35:
            {
                ao(s, navigator);
                return ;
            }
        case 36:
            {
                ap(s, navigator);
                return ;
            }
        case 37:
            {
                aq(s, navigator);
                return ;
            }
        case 38:
            {
                ar(s, navigator);
                return ;
            }
        case 39:
            {
                at(s, navigator);
                return ;
            }
        case 40:
            {
                au(s, navigator);
                return ;
            }
        case 41:
            {
                av(s, navigator);
                return ;
            }
        case 42:
            {
                aw(s, navigator);
                return ;
            }
        case 43:
            {
                ax(s, navigator);
                return ;
            }
        case 44:
            {
                ay(s, navigator);
                return ;
            }
        case 45:
            {
                az(s, navigator);
                return ;
            }
        case 46:
            {
                ba(s, navigator);
                return ;
            }
        case 47:
            {
                bb(s, navigator);
                return ;
            }
        case 48:
            {
                bc(s, navigator);
                return ;
            }
        case 49:
            {
                bd(s, navigator);
                return ;
            }
        case 50:
            {
                be(s, navigator);
                return ;
            }
        case 51:
            {
                bf(s, navigator);
                return ;
            }
        case 52:
            {
                bg(s, navigator);
                return ;
            }
        case 53:
            {
                bh(s, navigator);
                return ;
            }
        case 54:
            {
                bi(s, navigator);
                return ;
            }
        case 55:
            {
                bj(s, navigator);
                return ;
            }
        case 56:
            {
                bk(s, navigator);
                return ;
            }
        case 57:
            {
                bl(s, navigator);
                return ;
            }
        case 58:
            {
                bn(s, navigator);
                return ;
            }
        case 59:
            {
                bo(s, navigator);
                return ;
            }
        case 60:
            {
                bp(s, navigator);
                return ;
            }
        case 61:
            {
                bq(s, navigator);
                return ;
            }
        case 62:
            {
                br(s, navigator);
                return ;
            }
        case 63:
            {
                bs(s, navigator);
                return ;
            }
        case 64:
            {
                bt(s, navigator);
                return ;
            }
        case 65:
            {
                bu(s, navigator);
                return ;
            }
        case 66:
            {
                bv(s, navigator);
                return ;
            }
        case 67:
            {
                bw(s, navigator);
                return ;
            }
        case 68:
            {
                bx(s, navigator);
                return ;
            }
        case 69:
            {
                bz(s, navigator);
                return ;
            }
        case 70:
            {
                ca(s, navigator);
                return ;
            }
        case 71:
            {
                cb(s, navigator);
                return ;
            }
        case 72:
            {
                cc(s, navigator);
                return ;
            }
        case 73:
            {
                cd(s, navigator);
                return ;
            }
        case 74:
            {
                ce(s, navigator);
                return ;
            }
        case 75:
            {
                cf(s, navigator);
                return ;
            }
        case 76:
            {
                cg(s, navigator);
                return ;
            }
        case 77:
            {
                ch(s, navigator);
                return ;
            }
        case 78:
            {
                ci(s, navigator);
                return ;
            }
        case 79:
            {
                cj(s, navigator);
                return ;
            }
        case 80:
            {
                ck(s, navigator);
                return ;
            }
        case 81:
            {
                cl(s, navigator);
                return ;
            }
        case 82:
            {
                cm(s, navigator);
                return ;
            }
        case 83:
            {
                cn(s, navigator);
                return ;
            }
        case 84:
            {
                co(s, navigator);
                return ;
            }
        case 85:
            {
                cp(s, navigator);
                return ;
            }
        case 86:
            {
                cq(s, navigator);
                return ;
            }
        case 87:
            {
                cr(s, navigator);
                return ;
            }
        case 88:
            {
                cs(s, navigator);
                return ;
            }
        case 89:
            {
                ct(s, navigator);
                return ;
            }
        case 90:
            {
                cu(s, navigator);
                return ;
            }
        case 91:
            {
                cv(s, navigator);
                return ;
            }
        case 92:
            {
                cw(s, navigator);
                return ;
            }
        case 93:
            {
                cx(s, navigator);
                return ;
            }
        case 94:
            {
                cy(s, navigator);
                return ;
            }
        case 95:
            {
                cz(s, navigator);
                return ;
            }
        case 96:
            {
                da(s, navigator);
                return ;
            }
        case 97:
            {
                db(s, navigator);
                return ;
            }
        case 98:
            {
                dc(s, navigator);
                return ;
            }
        case 99:
            {
                dd(s, navigator);
                return ;
            }
        case 100:
            {
                de(s, navigator);
                return ;
            }
        case 101:
            {
                df(s, navigator);
                return ;
            }
        case 102:
            {
                dg(s, navigator);
                return ;
            }
        case 103:
            {
                dh(s, navigator);
                return ;
            }
        case 104:
            {
                di(s, navigator);
                return ;
            }
        case 105:
            {
                dj(s, navigator);
                return ;
            }
        case 106:
            {
                dk(s, navigator);
                return ;
            }
        case 107:
            {
                dl(s, navigator);
                return ;
            }
        case 108:
            {
                dm(s, navigator);
                return ;
            }
        case 109:
            {
                dn(s, navigator);
                return ;
            }
        case 110:
            {
                dp(s, navigator);
                return ;
            }
        case 111:
            {
                dq(s, navigator);
                return ;
            }
        case 112:
            {
                ds(s, navigator);
                return ;
            }
        case 113:
            {
                dt(s, navigator);
                return ;
            }
        case 114:
            {
                du(s, navigator);
                return ;
            }
        case 115:
            {
                dv(s, navigator);
                return ;
            }
        case 116:
            {
                dw(s, navigator);
                return ;
            }
        case 117:
            {
                dx(s, navigator);
                return ;
            }
        case 118:
            {
                dy(s, navigator);
                return ;
            }
        case 119:
            {
                dz(s, navigator);
                return ;
            }
        case 120:
            {
                ea(s, navigator);
                return ;
            }
        case 121:
            {
                eb(s, navigator);
                return ;
            }
        case 122:
            {
                ec(s, navigator);
                return ;
            }
        case 123:
            {
                ed(s, navigator);
                return ;
            }
        case 124:
            {
                bm(s, navigator);
                return ;
            }
        // Root nodes arrive here with index 125, so the whole document traversal starts at dr
        // whenever ee is given a root.
        case 125:
            {
                dr(s, navigator);
                return ;
            }
        // This runs only for index -1, meaning unmatched elements and every node type other than
        // Root and Element.
        default:
            {
                // The test shifts 1 by the XPathNodeType value and masks it with 508, which has
                // bits 2 through 8 set. The result is zero only for Root (0) and Element (1), so
                // only those nodes take this branch. For example, an Element has 1 << 1 = 2, and 2
                // & 508 = 0.
                if (0 == ((1 << (int) navigator.NodeType) & 508)) {
                    // ContentIterator is a value type that must be created on the node before
                    // MoveNext is called. Here it steps through the node's child content in
                    // document order.
                    ContentIterator when2 = default (ContentIterator);
                    when2.Create(navigator);
                    while (when2.MoveNext()) {
                        // Each child goes back through ee, so matched descendants of an unmatched
                        // element still reach their handlers. Recursion depth grows with each
                        // nested unmatched element.
                        ee(s, when2.Current);
                    }
                }
                else if (0 == ((1 << (int) navigator.NodeType) & 395)) {
                    // Text, whitespace and attribute nodes copy their string value straight into
                    // the runtime's output.
                    output.WriteString(navigator.Value);
                }
                // Namespace, comment and processing-instruction nodes fail both tests, so they
                // write nothing and the method returns silently.
                return ;
            }
        }
    }
}
