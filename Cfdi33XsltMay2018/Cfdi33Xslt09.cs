/*
 * Walks an input XML tree through XPathNavigator positions and hands selected attributes and
 * elements on to other members of this partial class. Most methods test the context node for a
 * fixed list of attributes, each looked up by its index in the runtime's atomized-name table with
 * namespace index 1. Each test wraps a found attribute in a one-node sequence and passes that
 * sequence, or an empty one if the attribute is absent, to either
 * Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_onEnd__1_ or
 * Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_lookup__0_. Some methods also, or
 * instead, select child or descendant elements and pass each to Template__apply_templates, so
 * processing continues down the tree. Every method shares the XmlQueryRuntime passed in as SeqTmp,
 * and the order of calls inside a method fixes the order in which attributes and nodes are handed
 * on.
 */
namespace Cfdi33XsltMay2018 {
    
    
    public static partial class Cfdi33Xslt {
        /// <summary>
        /// Makes five attribute tests on ctx, in the order of name indexes 12, 208, 284, 283 and
        /// 390. The first and last results go to the onEnd__1_ handler and the middle three go to
        /// the lookup__0_ handler. Every handler call is made whether or not its attribute exists.
        /// For example, if ctx carries only attribute 208, the handlers are still called five
        /// times: four with an empty sequence and once with that single attribute.
        /// </summary>
        private static void OnEndEvents(System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp, System.Xml.XPath.XPathNavigator ctx) {
            System.Xml.Xsl.Runtime.XmlQueryOutput output = SeqTmp.Output;
                System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp0 = SeqTmp;
                // CreateOrReuse(null) starts a new, empty sequence, so each attribute test has its
                // own sequence and nothing from an earlier test carries over into a later handler
                // call.
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq0 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq1 = seq0;
                System.Xml.XPath.XPathNavigator xfc0 = null;
                // The test navigator is positioned at ctx before it looks for the attribute, so
                // the attribute is read from the context element itself.
                xfc0 = SyncToNavigator(xfc0, ctx);
                // MoveToAttribute takes a local name and a namespace URI, here the atomized names
                // at indexes 12 and 1. When no such attribute exists it returns false and the
                // sequence stays empty.
                if (xfc0.MoveToAttribute(SeqTmp0.GetAtomizedName(12), SeqTmp0.GetAtomizedName(1))) {
                    // AddClone stores a clone of the navigator, so the node kept in the sequence
                    // stays on the attribute even if xfc0 is moved later.
                    nestedSeq1.AddClone(xfc0);
                    nestedSeq1 = seq0;
                }
                // An element can hold at most one attribute with a given name, so the sequence
                // passed here has either zero or one node.
                Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_onEnd__1_(SeqTmp0, seq0);
                System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp1 = SeqTmp;
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq1 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq2 = seq1;
                System.Xml.XPath.XPathNavigator xfc1 = null;
                xfc1 = SyncToNavigator(xfc1, ctx);
                if (xfc1.MoveToAttribute(SeqTmp1.GetAtomizedName(208), SeqTmp1.GetAtomizedName(1))) {
                    nestedSeq2.AddClone(xfc1);
                    nestedSeq2 = seq1;
                }
                // Attribute 208 is routed to the lookup__0_ handler, as are 284 and 283 after it.
                // Which handler each attribute index goes to is fixed by these call sites, so
                // swapping a call changes the handling of that attribute.
                Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_lookup__0_(SeqTmp1, seq1);
                System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp2 = SeqTmp;
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq2 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq3 = seq2;
                System.Xml.XPath.XPathNavigator xfc2 = null;
                xfc2 = SyncToNavigator(xfc2, ctx);
                if (xfc2.MoveToAttribute(SeqTmp2.GetAtomizedName(284), SeqTmp2.GetAtomizedName(1))) {
                    nestedSeq3.AddClone(xfc2);
                    nestedSeq3 = seq2;
                }
                Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_lookup__0_(SeqTmp2, seq2);
                System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp3 = SeqTmp;
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq3 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq4 = seq3;
                System.Xml.XPath.XPathNavigator xfc3 = null;
                xfc3 = SyncToNavigator(xfc3, ctx);
                if (xfc3.MoveToAttribute(SeqTmp3.GetAtomizedName(283), SeqTmp3.GetAtomizedName(1))) {
                    nestedSeq4.AddClone(xfc3);
                    nestedSeq4 = seq3;
                }
                Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_lookup__0_(SeqTmp3, seq3);
                System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp4 = SeqTmp;
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq4 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq5 = seq4;
                System.Xml.XPath.XPathNavigator xfc4 = null;
                xfc4 = SyncToNavigator(xfc4, ctx);
                if (xfc4.MoveToAttribute(SeqTmp4.GetAtomizedName(390), SeqTmp4.GetAtomizedName(1))) {
                    nestedSeq5.AddClone(xfc4);
                    nestedSeq5 = seq4;
                }
                // The last test, for attribute 390, goes back to the onEnd__1_ handler. It runs
                // after the four calls above, so anything depending on call order sees it last.
                Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_onEnd__1_(SeqTmp4, seq4);
        }
        
        /// <summary>
        /// Passes each child element of ctx named by atomized index 108 in namespace 373 to
        /// Template__apply_templates, in document order. If ctx has no such child, nothing is
        /// called.
        /// </summary>
        private static void OnParameter(System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp, System.Xml.XPath.XPathNavigator ctx) {
            System.Xml.Xsl.Runtime.XmlQueryOutput output = SeqTmp.Output;
            System.Xml.Xsl.Runtime.ElementContentIterator xfc5 = new System.Xml.Xsl.Runtime.ElementContentIterator();
            // ElementContentIterator visits only direct children that match both the local name
            // and the namespace. Deeper descendants with the same name are not reached by this
            // loop.
            xfc5.Create(ctx, SeqTmp.GetAtomizedName(108), SeqTmp.GetAtomizedName(373));
            while (xfc5.MoveNext()) {
                Template__apply_templates(SeqTmp, xfc5.Current);
            }
        }
        
        /// <summary>
        /// Works in four stages, in this fixed order. First it makes nine attribute tests on ctx
        /// itself. Then it makes two three-level walks through child elements, with five attribute
        /// tests on each element reached. Next it applies templates to selected children. Finally
        /// it applies templates to descendants that pass name filter 7.
        /// </summary>
        private static void OnVariable(System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp, System.Xml.XPath.XPathNavigator ctx) {
            System.Xml.Xsl.Runtime.XmlQueryOutput output = SeqTmp.Output;
                // The nine tests on ctx use indexes 391, 16, 15, 392, 17, 393, 20, 21 and 377 in
                // that order. Indexes 16, 17 and 377 go to lookup__0_, and the other six go to
                // onEnd__1_.
                System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp0 = SeqTmp;
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq0 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq1 = seq0;
                System.Xml.XPath.XPathNavigator xfc0 = null;
                xfc0 = SyncToNavigator(xfc0, ctx);
                if (xfc0.MoveToAttribute(SeqTmp0.GetAtomizedName(391), SeqTmp0.GetAtomizedName(1))) {
                    nestedSeq1.AddClone(xfc0);
                    nestedSeq1 = seq0;
                }
                Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_onEnd__1_(SeqTmp0, seq0);
                System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp1 = SeqTmp;
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq1 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq2 = seq1;
                System.Xml.XPath.XPathNavigator xfc1 = null;
                xfc1 = SyncToNavigator(xfc1, ctx);
                // Attribute 16 is the first here to go to the lookup__0_ handler, while the tests
                // just before and after it go to onEnd__1_.
                if (xfc1.MoveToAttribute(SeqTmp1.GetAtomizedName(16), SeqTmp1.GetAtomizedName(1))) {
                    nestedSeq2.AddClone(xfc1);
                    nestedSeq2 = seq1;
                }
                Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_lookup__0_(SeqTmp1, seq1);
                System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp2 = SeqTmp;
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq2 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq3 = seq2;
                System.Xml.XPath.XPathNavigator xfc2 = null;
                xfc2 = SyncToNavigator(xfc2, ctx);
                if (xfc2.MoveToAttribute(SeqTmp2.GetAtomizedName(15), SeqTmp2.GetAtomizedName(1))) {
                    nestedSeq3.AddClone(xfc2);
                    nestedSeq3 = seq2;
                }
                Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_onEnd__1_(SeqTmp2, seq2);
                System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp3 = SeqTmp;
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq3 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq4 = seq3;
                System.Xml.XPath.XPathNavigator xfc3 = null;
                xfc3 = SyncToNavigator(xfc3, ctx);
                if (xfc3.MoveToAttribute(SeqTmp3.GetAtomizedName(392), SeqTmp3.GetAtomizedName(1))) {
                    nestedSeq4.AddClone(xfc3);
                    nestedSeq4 = seq3;
                }
                Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_onEnd__1_(SeqTmp3, seq3);
                System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp4 = SeqTmp;
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq4 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq5 = seq4;
                System.Xml.XPath.XPathNavigator xfc4 = null;
                xfc4 = SyncToNavigator(xfc4, ctx);
                if (xfc4.MoveToAttribute(SeqTmp4.GetAtomizedName(17), SeqTmp4.GetAtomizedName(1))) {
                    nestedSeq5.AddClone(xfc4);
                    nestedSeq5 = seq4;
                }
                Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_lookup__0_(SeqTmp4, seq4);
                System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp5 = SeqTmp;
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq5 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq6 = seq5;
                System.Xml.XPath.XPathNavigator xfc5 = null;
                xfc5 = SyncToNavigator(xfc5, ctx);
                if (xfc5.MoveToAttribute(SeqTmp5.GetAtomizedName(393), SeqTmp5.GetAtomizedName(1))) {
                    nestedSeq6.AddClone(xfc5);
                    nestedSeq6 = seq5;
                }
                Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_onEnd__1_(SeqTmp5, seq5);
                System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp6 = SeqTmp;
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq6 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq7 = seq6;
                System.Xml.XPath.XPathNavigator xfc6 = null;
                xfc6 = SyncToNavigator(xfc6, ctx);
                if (xfc6.MoveToAttribute(SeqTmp6.GetAtomizedName(20), SeqTmp6.GetAtomizedName(1))) {
                    nestedSeq7.AddClone(xfc6);
                    nestedSeq7 = seq6;
                }
                Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_onEnd__1_(SeqTmp6, seq6);
                System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp7 = SeqTmp;
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq7 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq8 = seq7;
                System.Xml.XPath.XPathNavigator xfc7 = null;
                xfc7 = SyncToNavigator(xfc7, ctx);
                // On ctx itself, attribute 21 goes to onEnd__1_. In the first nested walk below,
                // the same index goes to lookup__0_, so the handler depends on which element
                // carries the attribute.
                if (xfc7.MoveToAttribute(SeqTmp7.GetAtomizedName(21), SeqTmp7.GetAtomizedName(1))) {
                    nestedSeq8.AddClone(xfc7);
                    nestedSeq8 = seq7;
                }
                Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_onEnd__1_(SeqTmp7, seq7);
                System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp8 = SeqTmp;
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq8 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq9 = seq8;
                System.Xml.XPath.XPathNavigator xfc8 = null;
                xfc8 = SyncToNavigator(xfc8, ctx);
                // Attribute 377 is the last test on ctx, and it goes to lookup__0_ before any
                // child element is visited.
                if (xfc8.MoveToAttribute(SeqTmp8.GetAtomizedName(377), SeqTmp8.GetAtomizedName(1))) {
                    nestedSeq9.AddClone(xfc8);
                    nestedSeq9 = seq8;
                }
                Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_lookup__0_(SeqTmp8, seq8);
            // First nested walk: for each child 342 of ctx, then each child 22 of that child, then
            // each child 9 of that child. For example, two 342 children, each holding one 22
            // element with three 9 elements, give six innermost passes and thirty handler calls.
            System.Xml.Xsl.Runtime.ElementContentIterator xfc9 = new System.Xml.Xsl.Runtime.ElementContentIterator();
            xfc9.Create(ctx, SeqTmp.GetAtomizedName(342), SeqTmp.GetAtomizedName(373));
            while (xfc9.MoveNext()) {
                System.Xml.Xsl.Runtime.ElementContentIterator xfc10 = new System.Xml.Xsl.Runtime.ElementContentIterator();
                // The middle iterator starts from xfc9.Current, not from ctx, so it finds only 22
                // elements inside the 342 element being visited.
                xfc10.Create(xfc9.Current, SeqTmp.GetAtomizedName(22), SeqTmp.GetAtomizedName(373));
                while (xfc10.MoveNext()) {
                    System.Xml.Xsl.Runtime.ElementContentIterator xfc11 = new System.Xml.Xsl.Runtime.ElementContentIterator();
                    // The innermost iterator is reset for each 22 element, so 9 elements are found
                    // only as direct children of that 22 element.
                    xfc11.Create(xfc10.Current, SeqTmp.GetAtomizedName(9), SeqTmp.GetAtomizedName(373));
                    while (xfc11.MoveNext()) {
                        System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp9 = SeqTmp;
                        System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq9 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                        System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq10 = seq9;
                        System.Xml.XPath.XPathNavigator xfc12 = null;
                        // From here on, each navigator is synced to xfc11.Current rather than to
                        // ctx. The five attributes are therefore read from the innermost 9
                        // element, and an attribute on ctx does not count.
                        xfc12 = SyncToNavigator(xfc12, xfc11.Current);
                        // The tests here use indexes 394, 23, 352, 353 and 21. The first three go
                        // to onEnd__1_ and the last two go to lookup__0_.
                        if (xfc12.MoveToAttribute(SeqTmp9.GetAtomizedName(394), SeqTmp9.GetAtomizedName(1))) {
                            nestedSeq10.AddClone(xfc12);
                            nestedSeq10 = seq9;
                        }
                        Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_onEnd__1_(SeqTmp9, seq9);
                        System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp10 = SeqTmp;
                        System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq10 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                        System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq11 = seq10;
                        System.Xml.XPath.XPathNavigator xfc13 = null;
                        xfc13 = SyncToNavigator(xfc13, xfc11.Current);
                        if (xfc13.MoveToAttribute(SeqTmp10.GetAtomizedName(23), SeqTmp10.GetAtomizedName(1))) {
                            nestedSeq11.AddClone(xfc13);
                            nestedSeq11 = seq10;
                        }
                        Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_onEnd__1_(SeqTmp10, seq10);
                        System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp11 = SeqTmp;
                        System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq11 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                        System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq12 = seq11;
                        System.Xml.XPath.XPathNavigator xfc14 = null;
                        xfc14 = SyncToNavigator(xfc14, xfc11.Current);
                        if (xfc14.MoveToAttribute(SeqTmp11.GetAtomizedName(352), SeqTmp11.GetAtomizedName(1))) {
                            nestedSeq12.AddClone(xfc14);
                            nestedSeq12 = seq11;
                        }
                        Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_onEnd__1_(SeqTmp11, seq11);
                        System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp12 = SeqTmp;
                        System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq12 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                        System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq13 = seq12;
                        System.Xml.XPath.XPathNavigator xfc15 = null;
                        xfc15 = SyncToNavigator(xfc15, xfc11.Current);
                        if (xfc15.MoveToAttribute(SeqTmp12.GetAtomizedName(353), SeqTmp12.GetAtomizedName(1))) {
                            nestedSeq13.AddClone(xfc15);
                            nestedSeq13 = seq12;
                        }
                        // Attribute 353 goes to lookup__0_ in this walk but to onEnd__1_ in the
                        // second walk below.
                        Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_lookup__0_(SeqTmp12, seq12);
                        System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp13 = SeqTmp;
                        System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq13 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                        System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq14 = seq13;
                        System.Xml.XPath.XPathNavigator xfc16 = null;
                        xfc16 = SyncToNavigator(xfc16, xfc11.Current);
                        if (xfc16.MoveToAttribute(SeqTmp13.GetAtomizedName(21), SeqTmp13.GetAtomizedName(1))) {
                            nestedSeq14.AddClone(xfc16);
                            nestedSeq14 = seq13;
                        }
                        Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_lookup__0_(SeqTmp13, seq13);
                    }
                }
            }
            // Second nested walk, down 342, then 314, then 313 children. It makes the same five
            // attribute tests as the first walk, in the same order, but every result goes to
            // onEnd__1_. It starts only after the whole first walk has finished, so all handler
            // calls for 9 elements come before any for 313 elements.
            System.Xml.Xsl.Runtime.ElementContentIterator xfc17 = new System.Xml.Xsl.Runtime.ElementContentIterator();
            xfc17.Create(ctx, SeqTmp.GetAtomizedName(342), SeqTmp.GetAtomizedName(373));
            while (xfc17.MoveNext()) {
                System.Xml.Xsl.Runtime.ElementContentIterator xfc18 = new System.Xml.Xsl.Runtime.ElementContentIterator();
                // The iterator starts from each 342 child of ctx, so a 314 element directly under
                // ctx is not visited.
                xfc18.Create(xfc17.Current, SeqTmp.GetAtomizedName(314), SeqTmp.GetAtomizedName(373));
                while (xfc18.MoveNext()) {
                    System.Xml.Xsl.Runtime.ElementContentIterator xfc19 = new System.Xml.Xsl.Runtime.ElementContentIterator();
                    xfc19.Create(xfc18.Current, SeqTmp.GetAtomizedName(313), SeqTmp.GetAtomizedName(373));
                    while (xfc19.MoveNext()) {
                        System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp14 = SeqTmp;
                        System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq14 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                        System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq15 = seq14;
                        System.Xml.XPath.XPathNavigator xfc20 = null;
                        // Attributes are read from the current 313 element, which is three levels
                        // below ctx.
                        xfc20 = SyncToNavigator(xfc20, xfc19.Current);
                        if (xfc20.MoveToAttribute(SeqTmp14.GetAtomizedName(394), SeqTmp14.GetAtomizedName(1))) {
                            nestedSeq15.AddClone(xfc20);
                            nestedSeq15 = seq14;
                        }
                        Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_onEnd__1_(SeqTmp14, seq14);
                        System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp15 = SeqTmp;
                        System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq15 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                        System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq16 = seq15;
                        System.Xml.XPath.XPathNavigator xfc21 = null;
                        xfc21 = SyncToNavigator(xfc21, xfc19.Current);
                        if (xfc21.MoveToAttribute(SeqTmp15.GetAtomizedName(23), SeqTmp15.GetAtomizedName(1))) {
                            nestedSeq16.AddClone(xfc21);
                            nestedSeq16 = seq15;
                        }
                        Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_onEnd__1_(SeqTmp15, seq15);
                        System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp16 = SeqTmp;
                        System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq16 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                        System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq17 = seq16;
                        System.Xml.XPath.XPathNavigator xfc22 = null;
                        xfc22 = SyncToNavigator(xfc22, xfc19.Current);
                        if (xfc22.MoveToAttribute(SeqTmp16.GetAtomizedName(352), SeqTmp16.GetAtomizedName(1))) {
                            nestedSeq17.AddClone(xfc22);
                            nestedSeq17 = seq16;
                        }
                        Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_onEnd__1_(SeqTmp16, seq16);
                        System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp17 = SeqTmp;
                        System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq17 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                        System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq18 = seq17;
                        System.Xml.XPath.XPathNavigator xfc23 = null;
                        xfc23 = SyncToNavigator(xfc23, xfc19.Current);
                        if (xfc23.MoveToAttribute(SeqTmp17.GetAtomizedName(353), SeqTmp17.GetAtomizedName(1))) {
                            nestedSeq18.AddClone(xfc23);
                            nestedSeq18 = seq17;
                        }
                        Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_onEnd__1_(SeqTmp17, seq17);
                        System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp18 = SeqTmp;
                        System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq18 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                        System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq19 = seq18;
                        System.Xml.XPath.XPathNavigator xfc24 = null;
                        xfc24 = SyncToNavigator(xfc24, xfc19.Current);
                        if (xfc24.MoveToAttribute(SeqTmp18.GetAtomizedName(21), SeqTmp18.GetAtomizedName(1))) {
                            nestedSeq19.AddClone(xfc24);
                            nestedSeq19 = seq18;
                        }
                        // Attribute 21 goes to onEnd__1_ here, while in the first walk it goes to
                        // lookup__0_.
                        Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_onEnd__1_(SeqTmp18, seq18);
                    }
                }
            }
            // Each child 229 of ctx is passed to Template__apply_templates, in document order,
            // after both nested walks are done.
            System.Xml.Xsl.Runtime.ElementContentIterator xfc25 = new System.Xml.Xsl.Runtime.ElementContentIterator();
            xfc25.Create(ctx, SeqTmp.GetAtomizedName(229), SeqTmp.GetAtomizedName(373));
            while (xfc25.MoveNext()) {
                Template__apply_templates(SeqTmp, xfc25.Current);
            }
            // This first iterator only checks that ctx has at least one child 312. If it has none,
            // the block is skipped.
            System.Xml.Xsl.Runtime.ElementContentIterator xfc26 = new System.Xml.Xsl.Runtime.ElementContentIterator();
            xfc26.Create(ctx, SeqTmp.GetAtomizedName(312), SeqTmp.GetAtomizedName(373));
            if (xfc26.MoveNext()) {
                // A second iterator over the same children starts again from the first match.
                // Looping on xfc26 instead would skip the match that MoveNext already consumed in
                // the check.
                System.Xml.Xsl.Runtime.ElementContentIterator xfc27 = new System.Xml.Xsl.Runtime.ElementContentIterator();
                xfc27.Create(ctx, SeqTmp.GetAtomizedName(312), SeqTmp.GetAtomizedName(373));
                while (xfc27.MoveNext()) {
                    Template__apply_templates(SeqTmp, xfc27.Current);
                }
            }
            // Same check-then-restart pattern for children named 395, run after all 312 children
            // are handled.
            System.Xml.Xsl.Runtime.ElementContentIterator xfc28 = new System.Xml.Xsl.Runtime.ElementContentIterator();
            xfc28.Create(ctx, SeqTmp.GetAtomizedName(395), SeqTmp.GetAtomizedName(373));
            if (xfc28.MoveNext()) {
                System.Xml.Xsl.Runtime.ElementContentIterator xfc29 = new System.Xml.Xsl.Runtime.ElementContentIterator();
                xfc29.Create(ctx, SeqTmp.GetAtomizedName(395), SeqTmp.GetAtomizedName(373));
                while (xfc29.MoveNext()) {
                    Template__apply_templates(SeqTmp, xfc29.Current);
                }
            }
            // DescendantIterator with orSelf false visits every descendant of ctx that passes name
            // filter 7, but not ctx itself. Nodes already reached by the earlier loops are passed
            // again here if the filter matches them.
            System.Xml.Xsl.Runtime.DescendantIterator xfc30 = new System.Xml.Xsl.Runtime.DescendantIterator();
            xfc30.Create(ctx, SeqTmp.GetNameFilter(7), false);
            while (xfc30.MoveNext()) {
                Template__apply_templates(SeqTmp, xfc30.Current);
            }
        }
        
        /// <summary>
        /// Makes one attribute test on ctx, for atomized name 397, and passes the result to the
        /// onEnd__1_ handler. The handler is called with an empty sequence when the attribute is
        /// absent.
        /// </summary>
        private static void OnOtherDeclarations(System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp, System.Xml.XPath.XPathNavigator ctx) {
            System.Xml.Xsl.Runtime.XmlQueryOutput output = SeqTmp.Output;
                System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp0 = SeqTmp;
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq0 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq1 = seq0;
                System.Xml.XPath.XPathNavigator xfc22 = null;
                xfc22 = SyncToNavigator(xfc22, ctx);
                if (xfc22.MoveToAttribute(SeqTmp0.GetAtomizedName(397), SeqTmp0.GetAtomizedName(1))) {
                    nestedSeq1.AddClone(xfc22);
                    nestedSeq1 = seq0;
                }
                Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_onEnd__1_(SeqTmp0, seq0);
        }
        
        /// <summary>
        /// Same as OnOtherDeclarations, but it tests for attribute 398 instead of 397.
        /// </summary>
        private static void OnOtherDeclarations_0_(System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp, System.Xml.XPath.XPathNavigator ctx) {
            System.Xml.Xsl.Runtime.XmlQueryOutput output = SeqTmp.Output;
                System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp0 = SeqTmp;
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq0 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq1 = seq0;
                System.Xml.XPath.XPathNavigator xfc23 = null;
                xfc23 = SyncToNavigator(xfc23, ctx);
                if (xfc23.MoveToAttribute(SeqTmp0.GetAtomizedName(398), SeqTmp0.GetAtomizedName(1))) {
                    nestedSeq1.AddClone(xfc23);
                    nestedSeq1 = seq0;
                }
                Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_onEnd__1_(SeqTmp0, seq0);
        }
        
        /// <summary>
        /// Passes every element child of ctx to Template__apply_templates, in document order. Name
        /// and namespace are not checked, and children that are text, comments or processing
        /// instructions are skipped.
        /// </summary>
        private static void OnOutput(System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp, System.Xml.XPath.XPathNavigator ctx) {
            System.Xml.Xsl.Runtime.XmlQueryOutput output = SeqTmp.Output;
            System.Xml.Xsl.Runtime.NodeKindContentIterator xfc25 = new System.Xml.Xsl.Runtime.NodeKindContentIterator();
            // Filtering on XPathNodeType.Element is what limits the loop to element children only.
            xfc25.Create(ctx, System.Xml.XPath.XPathNodeType.Element);
            while (xfc25.MoveNext()) {
                Template__apply_templates(SeqTmp, xfc25.Current);
            }
        }
        
        /// <summary>
        /// Makes seven attribute tests on ctx, for indexes 391, 16, 15, 17, 393, 20 and 21. Then it
        /// applies templates to descendants that pass name filter 8. Compared with the first tests
        /// in OnVariable, it has no test for 392, and here 20 and 21 go to lookup__0_ instead of
        /// onEnd__1_.
        /// </summary>
        private static void OnSuccessOrException(System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp, System.Xml.XPath.XPathNavigator ctx) {
            System.Xml.Xsl.Runtime.XmlQueryOutput output = SeqTmp.Output;
                System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp1 = SeqTmp;
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq0 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq1 = seq0;
                System.Xml.XPath.XPathNavigator xfc26 = null;
                xfc26 = SyncToNavigator(xfc26, ctx);
                if (xfc26.MoveToAttribute(SeqTmp1.GetAtomizedName(391), SeqTmp1.GetAtomizedName(1))) {
                    nestedSeq1.AddClone(xfc26);
                    nestedSeq1 = seq0;
                }
                Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_onEnd__1_(SeqTmp1, seq0);
                System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp2 = SeqTmp;
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq1 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq2 = seq1;
                System.Xml.XPath.XPathNavigator xfc27 = null;
                xfc27 = SyncToNavigator(xfc27, ctx);
                // Attribute 16 goes to lookup__0_ here, as it does in OnVariable.
                if (xfc27.MoveToAttribute(SeqTmp2.GetAtomizedName(16), SeqTmp2.GetAtomizedName(1))) {
                    nestedSeq2.AddClone(xfc27);
                    nestedSeq2 = seq1;
                }
                Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_lookup__0_(SeqTmp2, seq1);
                System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp3 = SeqTmp;
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq2 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq3 = seq2;
                System.Xml.XPath.XPathNavigator xfc28 = null;
                xfc28 = SyncToNavigator(xfc28, ctx);
                if (xfc28.MoveToAttribute(SeqTmp3.GetAtomizedName(15), SeqTmp3.GetAtomizedName(1))) {
                    nestedSeq3.AddClone(xfc28);
                    nestedSeq3 = seq2;
                }
                Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_onEnd__1_(SeqTmp3, seq2);
                System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp4 = SeqTmp;
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq3 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq4 = seq3;
                System.Xml.XPath.XPathNavigator xfc29 = null;
                xfc29 = SyncToNavigator(xfc29, ctx);
                if (xfc29.MoveToAttribute(SeqTmp4.GetAtomizedName(17), SeqTmp4.GetAtomizedName(1))) {
                    nestedSeq4.AddClone(xfc29);
                    nestedSeq4 = seq3;
                }
                Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_lookup__0_(SeqTmp4, seq3);
                System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp5 = SeqTmp;
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq4 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq5 = seq4;
                System.Xml.XPath.XPathNavigator xfc30 = null;
                xfc30 = SyncToNavigator(xfc30, ctx);
                if (xfc30.MoveToAttribute(SeqTmp5.GetAtomizedName(393), SeqTmp5.GetAtomizedName(1))) {
                    nestedSeq5.AddClone(xfc30);
                    nestedSeq5 = seq4;
                }
                Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_onEnd__1_(SeqTmp5, seq4);
                System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp6 = SeqTmp;
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq5 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq6 = seq5;
                System.Xml.XPath.XPathNavigator xfc31 = null;
                xfc31 = SyncToNavigator(xfc31, ctx);
                // Attribute 20 is routed to lookup__0_ here, while OnVariable sends the same index
                // to onEnd__1_.
                if (xfc31.MoveToAttribute(SeqTmp6.GetAtomizedName(20), SeqTmp6.GetAtomizedName(1))) {
                    nestedSeq6.AddClone(xfc31);
                    nestedSeq6 = seq5;
                }
                Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_lookup__0_(SeqTmp6, seq5);
                System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp7 = SeqTmp;
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence seq6 = System.Xml.Xsl.Runtime.XmlQueryNodeSequence.CreateOrReuse(null);
                System.Xml.Xsl.Runtime.XmlQueryNodeSequence nestedSeq7 = seq6;
                System.Xml.XPath.XPathNavigator xfc32 = null;
                xfc32 = SyncToNavigator(xfc32, ctx);
                // Attribute 21 also goes to lookup__0_, and it is the last attribute test before
                // the descendant walk starts.
                if (xfc32.MoveToAttribute(SeqTmp7.GetAtomizedName(21), SeqTmp7.GetAtomizedName(1))) {
                    nestedSeq7.AddClone(xfc32);
                    nestedSeq7 = seq6;
                }
                Variable_EventHandler_AutoCompleteEventArgs__autoCompleteRules_lookup__0_(SeqTmp7, seq6);
            System.Xml.Xsl.Runtime.DescendantIterator xfc33 = new System.Xml.Xsl.Runtime.DescendantIterator();
            // Only descendants of ctx are visited, not ctx itself, and only those passing name
            // filter 8. Each one is handed to Template__apply_templates in document order.
            xfc33.Create(ctx, SeqTmp.GetNameFilter(8), false);
            while (xfc33.MoveNext()) {
                Template__apply_templates(SeqTmp, xfc33.Current);
            }
        }
        
        /// <summary>
        /// Does the same as OnOutput: every element child of ctx, of any name, is passed to
        /// Template__apply_templates, in document order.
        /// </summary>
        private static void OnSuccessOrException_0_(System.Xml.Xsl.Runtime.XmlQueryRuntime SeqTmp, System.Xml.XPath.XPathNavigator ctx) {
            System.Xml.Xsl.Runtime.XmlQueryOutput output = SeqTmp.Output;
            System.Xml.Xsl.Runtime.NodeKindContentIterator xfc28 = new System.Xml.Xsl.Runtime.NodeKindContentIterator();
            xfc28.Create(ctx, System.Xml.XPath.XPathNodeType.Element);
            while (xfc28.MoveNext()) {
                Template__apply_templates(SeqTmp, xfc28.Current);
            }
        }
    }
}
