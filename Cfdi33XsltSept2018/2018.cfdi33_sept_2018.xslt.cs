/*
 * Routes one XPath node to the method that handles it. The code does this in two steps: it turns
 * the node's kind and qualified name into a templateIndex, then a switch calls the method for that
 * index with the same runtime and navigator. Element names are matched against pairs of atomized
 * local-name and namespace-URI indexes held by the XmlQueryRuntime, and the document root is
 * matched by type alone. Any node with no match falls back to built-in behaviour. For an unmatched
 * element, ep recurses into the element's children; for attributes, text and whitespace, the
 * string value is written to the runtime's output.
 */
#pragma warning disable 1591

using System.Xml.Xsl;
using System.Xml.Xsl.Runtime;
using System.Xml.Schema;
using System.Xml.XPath;
using System.CodeDom.Compiler;


public static partial class @Cfdi33Xslt {

    /// <summary>
    /// Needs a runtime whose atomized-name table holds every index used in the chain below. ep
    /// itself only reads the navigator and never moves it, because children are reached through a
    /// separate ContentIterator. ep calls itself from its fallback path, so stack depth grows with
    /// how deeply unmatched elements are nested.
    /// </summary>
    private static void ep(XmlQueryRuntime runtime, XPathNavigator navigator) {
        // Cached here for the fallback branch, which is the only place in ep that writes output
        // directly.
        XmlQueryOutput output = runtime.Output;
        // Holds 0 to 134 for a matched element, 136 for the root and -1 for no match. Every path
        // through the if/else chain assigns it before the switch reads it.
        int templateIndex;
        // Only element nodes are compared by name. Attributes, text and other kinds skip the whole
        // chain and are decided by node type alone.
        if (navigator.NodeType == XPathNodeType.Element) {
            // IsQNameEqual compares the node's local name with atomized-name entry 342 and its
            // namespace URI with entry 409, so both parts must match. Branches are tried top to
            // bottom, and the first match sets the index.
            if (runtime.IsQNameEqual(navigator, 342, 409)) {
                templateIndex = 134;
            }
            else if (runtime.IsQNameEqual(navigator, 421, 409)) {
                templateIndex = 133;
            }
            else if (runtime.IsQNameEqual(navigator, 432, 409)) {
                templateIndex = 132;
            }
            else if (runtime.IsQNameEqual(navigator, 431, 409)) {
                templateIndex = 131;
            }
            else if (runtime.IsQNameEqual(navigator, 312, 409)) {
                templateIndex = 130;
            }
            else if (runtime.IsQNameEqual(navigator, 229, 409)) {
                templateIndex = 129;
            }
            else if (runtime.IsQNameEqual(navigator, 108, 409)) {
                templateIndex = 128;
            }
            else if (runtime.IsQNameEqual(navigator, 6, 409)) {
                templateIndex = 127;
            }
            else if (runtime.IsQNameEqual(navigator, 67, 409)) {
                templateIndex = 126;
            }
            else if (runtime.IsQNameEqual(navigator, 65, 409)) {
                templateIndex = 125;
            }
            else if (runtime.IsQNameEqual(navigator, 420, 409)) {
                templateIndex = 124;
            }
            else if (runtime.IsQNameEqual(navigator, 408, 409)) {
                templateIndex = 123;
            }
            else if (runtime.IsQNameEqual(navigator, 378, 407)) {
                templateIndex = 122;
            }
            else if (runtime.IsQNameEqual(navigator, 435, 407)) {
                templateIndex = 121;
            }
            else if (runtime.IsQNameEqual(navigator, 404, 375)) {
                templateIndex = 120;
            }
            else if (runtime.IsQNameEqual(navigator, 402, 375)) {
                templateIndex = 119;
            }
            else if (runtime.IsQNameEqual(navigator, 380, 375)) {
                templateIndex = 118;
            }
            else if (runtime.IsQNameEqual(navigator, 399, 375)) {
                templateIndex = 117;
            }
            else if (runtime.IsQNameEqual(navigator, 397, 375)) {
                templateIndex = 116;
            }
            else if (runtime.IsQNameEqual(navigator, 379, 375)) {
                templateIndex = 115;
            }
            else if (runtime.IsQNameEqual(navigator, 378, 375)) {
                templateIndex = 114;
            }
            else if (runtime.IsQNameEqual(navigator, 374, 375)) {
                templateIndex = 113;
            }
            else if (runtime.IsQNameEqual(navigator, 436, 375)) {
                templateIndex = 112;
            }
            else if (runtime.IsQNameEqual(navigator, 175, 369)) {
                templateIndex = 111;
            }
            else if (runtime.IsQNameEqual(navigator, 174, 369)) {
                templateIndex = 110;
            }
            else if (runtime.IsQNameEqual(navigator, 168, 369)) {
                templateIndex = 109;
            }
            else if (runtime.IsQNameEqual(navigator, 6, 369)) {
                templateIndex = 108;
            }
            else if (runtime.IsQNameEqual(navigator, 437, 369)) {
                templateIndex = 107;
            }
            else if (runtime.IsQNameEqual(navigator, 9, 367)) {
                templateIndex = 106;
            }
            else if (runtime.IsQNameEqual(navigator, 8, 367)) {
                templateIndex = 105;
            }
            else if (runtime.IsQNameEqual(navigator, 22, 367)) {
                templateIndex = 104;
            }
            else if (runtime.IsQNameEqual(navigator, 6, 367)) {
                templateIndex = 103;
            }
            else if (runtime.IsQNameEqual(navigator, 438, 367)) {
                templateIndex = 102;
            }
            else if (runtime.IsQNameEqual(navigator, 439, 356)) {
                templateIndex = 101;
            }
            else if (runtime.IsQNameEqual(navigator, 9, 326)) {
                templateIndex = 100;
            }
            else if (runtime.IsQNameEqual(navigator, 313, 326)) {
                templateIndex = 99;
            }
            else if (runtime.IsQNameEqual(navigator, 22, 326)) {
                templateIndex = 98;
            }
            else if (runtime.IsQNameEqual(navigator, 314, 326)) {
                templateIndex = 97;
            }
            else if (runtime.IsQNameEqual(navigator, 342, 326)) {
                templateIndex = 96;
            }
            else if (runtime.IsQNameEqual(navigator, 341, 326)) {
                templateIndex = 95;
            }
            else if (runtime.IsQNameEqual(navigator, 325, 326)) {
                templateIndex = 94;
            }
            else if (runtime.IsQNameEqual(navigator, 440, 326)) {
                templateIndex = 93;
            }
            else if (runtime.IsQNameEqual(navigator, 310, 311)) {
                templateIndex = 92;
            }
            else if (runtime.IsQNameEqual(navigator, 312, 311)) {
                templateIndex = 91;
            }
            else if (runtime.IsQNameEqual(navigator, 229, 311)) {
                templateIndex = 90;
            }
            else if (runtime.IsQNameEqual(navigator, 9, 311)) {
                templateIndex = 89;
            }
            else if (runtime.IsQNameEqual(navigator, 313, 311)) {
                templateIndex = 88;
            }
            else if (runtime.IsQNameEqual(navigator, 441, 311)) {
                templateIndex = 87;
            }
            else if (runtime.IsQNameEqual(navigator, 229, 309)) {
                templateIndex = 86;
            }
            else if (runtime.IsQNameEqual(navigator, 442, 309)) {
                templateIndex = 85;
            }
            else if (runtime.IsQNameEqual(navigator, 443, 444)) {
                templateIndex = 84;
            }
            else if (runtime.IsQNameEqual(navigator, 303, 300)) {
                templateIndex = 83;
            }
            else if (runtime.IsQNameEqual(navigator, 299, 300)) {
                templateIndex = 82;
            }
            else if (runtime.IsQNameEqual(navigator, 445, 300)) {
                templateIndex = 81;
            }
            else if (runtime.IsQNameEqual(navigator, 293, 278)) {
                templateIndex = 80;
            }
            else if (runtime.IsQNameEqual(navigator, 285, 278)) {
                templateIndex = 79;
            }
            else if (runtime.IsQNameEqual(navigator, 282, 278)) {
                templateIndex = 78;
            }
            else if (runtime.IsQNameEqual(navigator, 281, 278)) {
                templateIndex = 77;
            }
            else if (runtime.IsQNameEqual(navigator, 280, 278)) {
                templateIndex = 76;
            }
            else if (runtime.IsQNameEqual(navigator, 67, 278)) {
                templateIndex = 75;
            }
            else if (runtime.IsQNameEqual(navigator, 279, 278)) {
                templateIndex = 74;
            }
            else if (runtime.IsQNameEqual(navigator, 65, 278)) {
                templateIndex = 73;
            }
            else if (runtime.IsQNameEqual(navigator, 446, 278)) {
                templateIndex = 72;
            }
            else if (runtime.IsQNameEqual(navigator, 447, 448)) {
                templateIndex = 71;
            }
            else if (runtime.IsQNameEqual(navigator, 229, 260)) {
                templateIndex = 70;
            }
            else if (runtime.IsQNameEqual(navigator, 259, 260)) {
                templateIndex = 69;
            }
            else if (runtime.IsQNameEqual(navigator, 449, 260)) {
                templateIndex = 68;
            }
            else if (runtime.IsQNameEqual(navigator, 242, 237)) {
                templateIndex = 67;
            }
            else if (runtime.IsQNameEqual(navigator, 241, 237)) {
                templateIndex = 66;
            }
            else if (runtime.IsQNameEqual(navigator, 240, 237)) {
                templateIndex = 65;
            }
            else if (runtime.IsQNameEqual(navigator, 238, 237)) {
                templateIndex = 64;
            }
            else if (runtime.IsQNameEqual(navigator, 236, 237)) {
                templateIndex = 63;
            }
            else if (runtime.IsQNameEqual(navigator, 450, 237)) {
                templateIndex = 62;
            }
            else if (runtime.IsQNameEqual(navigator, 233, 234)) {
                templateIndex = 61;
            }
            else if (runtime.IsQNameEqual(navigator, 451, 234)) {
                templateIndex = 60;
            }
            else if (runtime.IsQNameEqual(navigator, 229, 218)) {
                templateIndex = 59;
            }
            else if (runtime.IsQNameEqual(navigator, 217, 218)) {
                templateIndex = 58;
            }
            else if (runtime.IsQNameEqual(navigator, 216, 179)) {
                templateIndex = 57;
            }
            else if (runtime.IsQNameEqual(navigator, 215, 179)) {
                templateIndex = 56;
            }
            else if (runtime.IsQNameEqual(navigator, 214, 179)) {
                templateIndex = 55;
            }
            else if (runtime.IsQNameEqual(navigator, 183, 179)) {
                templateIndex = 54;
            }
            else if (runtime.IsQNameEqual(navigator, 212, 179)) {
                templateIndex = 53;
            }
            else if (runtime.IsQNameEqual(navigator, 207, 179)) {
                templateIndex = 52;
            }
            else if (runtime.IsQNameEqual(navigator, 206, 179)) {
                templateIndex = 51;
            }
            else if (runtime.IsQNameEqual(navigator, 182, 179)) {
                templateIndex = 50;
            }
            else if (runtime.IsQNameEqual(navigator, 181, 179)) {
                templateIndex = 49;
            }
            else if (runtime.IsQNameEqual(navigator, 180, 179)) {
                templateIndex = 48;
            }
            else if (runtime.IsQNameEqual(navigator, 184, 179)) {
                templateIndex = 47;
            }
            else if (runtime.IsQNameEqual(navigator, 178, 179)) {
                templateIndex = 46;
            }
            else if (runtime.IsQNameEqual(navigator, 452, 179)) {
                templateIndex = 45;
            }
            else if (runtime.IsQNameEqual(navigator, 175, 167)) {
                templateIndex = 44;
            }
            else if (runtime.IsQNameEqual(navigator, 174, 167)) {
                templateIndex = 43;
            }
            else if (runtime.IsQNameEqual(navigator, 168, 167)) {
                templateIndex = 42;
            }
            else if (runtime.IsQNameEqual(navigator, 6, 167)) {
                templateIndex = 41;
            }
            else if (runtime.IsQNameEqual(navigator, 437, 167)) {
                templateIndex = 40;
            }
            else if (runtime.IsQNameEqual(navigator, 108, 158)) {
                templateIndex = 39;
            }
            else if (runtime.IsQNameEqual(navigator, 6, 158)) {
                templateIndex = 38;
            }
            else if (runtime.IsQNameEqual(navigator, 453, 158)) {
                templateIndex = 37;
            }
            else if (runtime.IsQNameEqual(navigator, 153, 151)) {
                templateIndex = 36;
            }
            else if (runtime.IsQNameEqual(navigator, 150, 151)) {
                templateIndex = 35;
            }
            else if (runtime.IsQNameEqual(navigator, 454, 151)) {
                templateIndex = 34;
            }
            else if (runtime.IsQNameEqual(navigator, 455, 456)) {
                templateIndex = 33;
            }
            else if (runtime.IsQNameEqual(navigator, 457, 458)) {
                templateIndex = 32;
            }
            else if (runtime.IsQNameEqual(navigator, 138, 66)) {
                templateIndex = 31;
            }
            else if (runtime.IsQNameEqual(navigator, 71, 66)) {
                templateIndex = 30;
            }
            else if (runtime.IsQNameEqual(navigator, 133, 66)) {
                templateIndex = 29;
            }
            else if (runtime.IsQNameEqual(navigator, 132, 66)) {
                templateIndex = 28;
            }
            else if (runtime.IsQNameEqual(navigator, 130, 66)) {
                templateIndex = 27;
            }
            else if (runtime.IsQNameEqual(navigator, 70, 66)) {
                templateIndex = 26;
            }
            else if (runtime.IsQNameEqual(navigator, 128, 66)) {
                templateIndex = 25;
            }
            else if (runtime.IsQNameEqual(navigator, 69, 66)) {
                templateIndex = 24;
            }
            else if (runtime.IsQNameEqual(navigator, 105, 66)) {
                templateIndex = 23;
            }
            else if (runtime.IsQNameEqual(navigator, 104, 66)) {
                templateIndex = 22;
            }
            else if (runtime.IsQNameEqual(navigator, 112, 66)) {
                templateIndex = 21;
            }
            else if (runtime.IsQNameEqual(navigator, 111, 66)) {
                templateIndex = 20;
            }
            else if (runtime.IsQNameEqual(navigator, 103, 66)) {
                templateIndex = 19;
            }
            else if (runtime.IsQNameEqual(navigator, 68, 66)) {
                templateIndex = 18;
            }
            else if (runtime.IsQNameEqual(navigator, 95, 66)) {
                templateIndex = 17;
            }
            else if (runtime.IsQNameEqual(navigator, 67, 66)) {
                templateIndex = 16;
            }
            else if (runtime.IsQNameEqual(navigator, 75, 66)) {
                templateIndex = 15;
            }
            else if (runtime.IsQNameEqual(navigator, 65, 66)) {
                templateIndex = 14;
            }
            else if (runtime.IsQNameEqual(navigator, 459, 66)) {
                templateIndex = 13;
            }
            else if (runtime.IsQNameEqual(navigator, 49, 50)) {
                templateIndex = 12;
            }
            else if (runtime.IsQNameEqual(navigator, 460, 50)) {
                templateIndex = 11;
            }
            else if (runtime.IsQNameEqual(navigator, 461, 462)) {
                templateIndex = 10;
            }
            else if (runtime.IsQNameEqual(navigator, 39, 40)) {
                templateIndex = 9;
            }
            else if (runtime.IsQNameEqual(navigator, 463, 40)) {
                templateIndex = 8;
            }
            else if (runtime.IsQNameEqual(navigator, 464, 33)) {
                templateIndex = 7;
            }
            else if (runtime.IsQNameEqual(navigator, 465, 466)) {
                templateIndex = 6;
            }
            else if (runtime.IsQNameEqual(navigator, 467, 468)) {
                templateIndex = 5;
            }
            else if (runtime.IsQNameEqual(navigator, 9, 7)) {
                templateIndex = 4;
            }
            else if (runtime.IsQNameEqual(navigator, 8, 7)) {
                templateIndex = 3;
            }
            else if (runtime.IsQNameEqual(navigator, 22, 7)) {
                templateIndex = 2;
            }
            else if (runtime.IsQNameEqual(navigator, 6, 7)) {
                templateIndex = 1;
            }
            else if (runtime.IsQNameEqual(navigator, 438, 7)) {
                // This is the last named branch, giving 0. An element that fails every pair above
                // drops to the else below.
                templateIndex = 0;
            }
            else {
                // -1 sends an unmatched element to the default case. That case visits the
                // element's children and writes nothing for the element itself.
                templateIndex = -1;
            }
        }
        else {
            // The root node is matched by type alone, never by name.
            if (navigator.NodeType == XPathNodeType.Root) {
                templateIndex = 136;
            }
            else {
                // Each remaining kind (attribute, text, whitespace, comment, processing
                // instruction, namespace) gets -1. The bit tests in the default case decide what,
                // if anything, is written.
                templateIndex = -1;
            }
        }
        // Declared outside the switch but used only by the default case. Create binds it to a
        // node, and MoveNext then yields that node's children one at a time.
        ContentIterator contentIterator = default(ContentIterator);
        // Each case passes the runtime and navigator on unchanged and returns at once. So exactly
        // one handler runs per call, and nothing after the switch executes.
        switch (templateIndex) {
            // Case labels equal the templateIndex values set above. For example, an element
            // matching (438, 7) gets 0 and lands here.
            case 0: {
                e(runtime, navigator);
                return;
            }
            case 1: {
                f(runtime, navigator);
                return;
            }
            case 2: {
                g(runtime, navigator);
                return;
            }
            case 3: {
                h(runtime, navigator);
                return;
            }
            case 4: {
                i(runtime, navigator);
                return;
            }
            case 5: {
                j(runtime, navigator);
                return;
            }
            case 6: {
                k(runtime, navigator);
                return;
            }
            case 7: {
                l(runtime, navigator);
                return;
            }
            case 8: {
                m(runtime, navigator);
                return;
            }
            case 9: {
                n(runtime, navigator);
                return;
            }
            case 10: {
                o(runtime, navigator);
                return;
            }
            case 11: {
                p(runtime, navigator);
                return;
            }
            case 12: {
                q(runtime, navigator);
                return;
            }
            case 13: {
                r(runtime, navigator);
                return;
            }
            // Read the mapping from the case labels, not from the method names. Case 13 calls r,
            // but case 14 calls t.
            case 14: {
                t(runtime, navigator);
                return;
            }
            case 15: {
                u(runtime, navigator);
                return;
            }
            case 16: {
                v(runtime, navigator);
                return;
            }
            case 17: {
                w(runtime, navigator);
                return;
            }
            case 18: {
                x(runtime, navigator);
                return;
            }
            case 19: {
                y(runtime, navigator);
                return;
            }
            case 20: {
                z(runtime, navigator);
                return;
            }
            case 21: {
                aa(runtime, navigator);
                return;
            }
            case 22: {
                ab(runtime, navigator);
                return;
            }
            case 23: {
                ac(runtime, navigator);
                return;
            }
            case 24: {
                ad(runtime, navigator);
                return;
            }
            case 25: {
                ae(runtime, navigator);
                return;
            }
            // An element matching (70, 66) gets 26 and is handed to af.
            case 26: {
                af(runtime, navigator);
                return;
            }
            case 27: {
                ag(runtime, navigator);
                return;
            }
            case 28: {
                ah(runtime, navigator);
                return;
            }
            case 29: {
                ai(runtime, navigator);
                return;
            }
            case 30: {
                aj(runtime, navigator);
                return;
            }
            case 31: {
                ak(runtime, navigator);
                return;
            }
            case 32: {
                al(runtime, navigator);
                return;
            }
            case 33: {
                am(runtime, navigator);
                return;
            }
            case 34: {
                an(runtime, navigator);
                return;
            }
            case 35: {
                ao(runtime, navigator);
                return;
            }
            case 36: {
                ap(runtime, navigator);
                return;
            }
            case 37: {
                aq(runtime, navigator);
                return;
            }
            case 38: {
                ar(runtime, navigator);
                return;
            }
            case 39: {
                at(runtime, navigator);
                return;
            }
            case 40: {
                au(runtime, navigator);
                return;
            }
            case 41: {
                av(runtime, navigator);
                return;
            }
            case 42: {
                aw(runtime, navigator);
                return;
            }
            case 43: {
                ax(runtime, navigator);
                return;
            }
            case 44: {
                ay(runtime, navigator);
                return;
            }
            case 45: {
                az(runtime, navigator);
                return;
            }
            case 46: {
                ba(runtime, navigator);
                return;
            }
            case 47: {
                bb(runtime, navigator);
                return;
            }
            case 48: {
                bc(runtime, navigator);
                return;
            }
            case 49: {
                bd(runtime, navigator);
                return;
            }
            case 50: {
                be(runtime, navigator);
                return;
            }
            case 51: {
                bf(runtime, navigator);
                return;
            }
            case 52: {
                bg(runtime, navigator);
                return;
            }
            case 53: {
                bh(runtime, navigator);
                return;
            }
            case 54: {
                bi(runtime, navigator);
                return;
            }
            case 55: {
                bj(runtime, navigator);
                return;
            }
            case 56: {
                bk(runtime, navigator);
                return;
            }
            case 57: {
                bl(runtime, navigator);
                return;
            }
            // An element matching (217, 218) reaches this case.
            case 58: {
                bn(runtime, navigator);
                return;
            }
            case 59: {
                bo(runtime, navigator);
                return;
            }
            case 60: {
                bp(runtime, navigator);
                return;
            }
            case 61: {
                bq(runtime, navigator);
                return;
            }
            case 62: {
                br(runtime, navigator);
                return;
            }
            case 63: {
                bs(runtime, navigator);
                return;
            }
            case 64: {
                bt(runtime, navigator);
                return;
            }
            case 65: {
                bu(runtime, navigator);
                return;
            }
            case 66: {
                bv(runtime, navigator);
                return;
            }
            case 67: {
                bw(runtime, navigator);
                return;
            }
            case 68: {
                bx(runtime, navigator);
                return;
            }
            case 69: {
                bz(runtime, navigator);
                return;
            }
            case 70: {
                ca(runtime, navigator);
                return;
            }
            case 71: {
                cb(runtime, navigator);
                return;
            }
            case 72: {
                cc(runtime, navigator);
                return;
            }
            case 73: {
                cd(runtime, navigator);
                return;
            }
            case 74: {
                ce(runtime, navigator);
                return;
            }
            case 75: {
                cf(runtime, navigator);
                return;
            }
            case 76: {
                cg(runtime, navigator);
                return;
            }
            case 77: {
                ch(runtime, navigator);
                return;
            }
            case 78: {
                ci(runtime, navigator);
                return;
            }
            case 79: {
                cj(runtime, navigator);
                return;
            }
            case 80: {
                ck(runtime, navigator);
                return;
            }
            // An element matching (445, 300) reaches this case.
            case 81: {
                cl(runtime, navigator);
                return;
            }
            case 82: {
                cm(runtime, navigator);
                return;
            }
            case 83: {
                cn(runtime, navigator);
                return;
            }
            case 84: {
                co(runtime, navigator);
                return;
            }
            case 85: {
                cp(runtime, navigator);
                return;
            }
            case 86: {
                cq(runtime, navigator);
                return;
            }
            case 87: {
                cr(runtime, navigator);
                return;
            }
            case 88: {
                cs(runtime, navigator);
                return;
            }
            case 89: {
                ct(runtime, navigator);
                return;
            }
            case 90: {
                cu(runtime, navigator);
                return;
            }
            case 91: {
                cv(runtime, navigator);
                return;
            }
            case 92: {
                cw(runtime, navigator);
                return;
            }
            case 93: {
                cx(runtime, navigator);
                return;
            }
            case 94: {
                cy(runtime, navigator);
                return;
            }
            case 95: {
                cz(runtime, navigator);
                return;
            }
            case 96: {
                da(runtime, navigator);
                return;
            }
            case 97: {
                db(runtime, navigator);
                return;
            }
            case 98: {
                dc(runtime, navigator);
                return;
            }
            case 99: {
                dd(runtime, navigator);
                return;
            }
            case 100: {
                de(runtime, navigator);
                return;
            }
            // This is the only case fed by namespace index 356, from the (439, 356) pair.
            case 101: {
                df(runtime, navigator);
                return;
            }
            case 102: {
                dg(runtime, navigator);
                return;
            }
            case 103: {
                dh(runtime, navigator);
                return;
            }
            case 104: {
                di(runtime, navigator);
                return;
            }
            case 105: {
                dj(runtime, navigator);
                return;
            }
            case 106: {
                dk(runtime, navigator);
                return;
            }
            case 107: {
                dl(runtime, navigator);
                return;
            }
            case 108: {
                dm(runtime, navigator);
                return;
            }
            case 109: {
                dn(runtime, navigator);
                return;
            }
            case 110: {
                dp(runtime, navigator);
                return;
            }
            case 111: {
                dq(runtime, navigator);
                return;
            }
            // An element matching (436, 375) gets 112 and is handled here.
            case 112: {
                dr(runtime, navigator);
                return;
            }
            case 113: {
                ds(runtime, navigator);
                return;
            }
            case 114: {
                dt(runtime, navigator);
                return;
            }
            case 115: {
                du(runtime, navigator);
                return;
            }
            case 116: {
                dv(runtime, navigator);
                return;
            }
            case 117: {
                dw(runtime, navigator);
                return;
            }
            case 118: {
                dx(runtime, navigator);
                return;
            }
            case 119: {
                dy(runtime, navigator);
                return;
            }
            case 120: {
                dz(runtime, navigator);
                return;
            }
            // Cases 121 and 122 serve the two namespace-407 pairs, (435, 407) and (378, 407).
            case 121: {
                ea(runtime, navigator);
                return;
            }
            case 122: {
                eb(runtime, navigator);
                return;
            }
            case 123: {
                ed(runtime, navigator);
                return;
            }
            case 124: {
                ee(runtime, navigator);
                return;
            }
            case 125: {
                ef(runtime, navigator);
                return;
            }
            case 126: {
                eg(runtime, navigator);
                return;
            }
            // An element matching (6, 409) reaches this case.
            case 127: {
                eh(runtime, navigator);
                return;
            }
            case 128: {
                ei(runtime, navigator);
                return;
            }
            case 129: {
                ej(runtime, navigator);
                return;
            }
            case 130: {
                ek(runtime, navigator);
                return;
            }
            case 131: {
                el(runtime, navigator);
                return;
            }
            case 132: {
                em(runtime, navigator);
                return;
            }
            case 133: {
                en(runtime, navigator);
                return;
            }
            // Case 134 comes from the first branch of the chain, the (342, 409) pair.
            case 134: {
                eo(runtime, navigator);
                return;
            }
            case 135: {
                bm(runtime, navigator);
                return;
            }
            // Root nodes always arrive here because the type test assigns 136, so the default
            // branch never sees the root.
            case 136: {
                ec(runtime, navigator);
                return;
            }
            // Reached with templateIndex -1. That covers unmatched elements and every node that is
            // neither an element nor the root.
            default: {
                // 1 << NodeType turns the node kind into a single bit. 508 sets bits 2 to 8, so
                // the test is zero only for Root (0) and Element (1). For example, an Element
                // gives 1 << 1 = 2, and 2 & 508 = 0, so its children are visited.
                if (((1 << ((int) navigator.NodeType)) 
                            & 508) == 0) {
                    // Binds the iterator to this node. Its children are then handed to ep one by
                    // one in the order the iterator returns them.
                    contentIterator.Create(navigator);
                    while (contentIterator.MoveNext()) {
                        // Each child goes back through the full dispatch. So a matched element
                        // nested inside an unmatched one still reaches its own handler.
                        ep(runtime, contentIterator.Current);
                    }
                }
                else {
                    // 395 sets bits 0, 1, 3, 7 and 8 (Root, Element, Namespace,
                    // ProcessingInstruction, Comment), so the test is zero for Attribute, Text,
                    // SignificantWhitespace and Whitespace. For example, Text gives 1 << 4 = 16,
                    // and 16 & 395 = 0, so its value is written. A Comment gives 256, and 256 &
                    // 395 = 256, so nothing is output.
                    if (((1 << ((int) navigator.NodeType)) 
                                & 395) == 0) {
                        // Writes the node's string value to the shared output as text.
                        output.WriteString(navigator.Value);
                    }
                }
                // Namespace, comment and processing-instruction nodes fail both tests and end here
                // with no output.
                return;
            }
        }
    }
}
#pragma warning restore 1591
