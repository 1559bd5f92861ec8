#pragma warning disable 1591

using Uri = System.String;
using System;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Xml.Xsl.Runtime;


public static partial class Cfdi33Xslt {
    
    /// <summary>
    /// Reads one attribute, local name 400, from context and calls c once. The sequence holds that
    /// attribute when it exists and is empty otherwise; c runs in both cases.
    /// </summary>
    private static void dw(XmlQueryRuntime runtime, XPathNavigator context) {
        XmlQueryOutput output = runtime.Output;
        XmlQueryRuntime runtime1 = runtime;
        XmlQueryNodeSequence sequence1=default(XmlQueryNodeSequence);
        // sequence1 was just set to null, so CreateOrReuse always builds a new sequence here. Its
        // clear-and-reuse path only matters where one sequence variable lives across loop
        // iterations, as childSequence does in ee.
        sequence1 = XmlQueryNodeSequence.CreateOrReuse(sequence1);
        XmlQueryNodeSequence tail1 = sequence1;
        XPathNavigator navigator1=default(XPathNavigator);
        navigator1 = SyncToNavigator(navigator1, context);
        // XPathNavigator.MoveToAttribute returns false and leaves the navigator in place when no
        // attribute matches both names, so the if body is skipped and sequence1 stays empty.
        if (navigator1.MoveToAttribute(runtime.GetAtomizedName(400), runtime.GetAtomizedName(1))) {
            // AddClone stores a copy of the navigator's current position, so the stored attribute
            // node does not follow navigator1 if it moves later.
            tail1.AddClone(navigator1);
            tail1 = sequence1;
        }
        c(runtime1, sequence1);
    }
    
    /// <summary>
    /// Does the dw attribute step with local name 401 and sends it to c. It then passes to ep every
    /// child element of context whose local name is atomized name 402 and whose namespace is 375,
    /// in document order. The attribute always reaches c before any child reaches ep.
    /// </summary>
    private static void dx(XmlQueryRuntime runtime, XPathNavigator context) {
        XmlQueryOutput output = runtime.Output;
        XmlQueryRuntime runtime1 = runtime;
        XmlQueryNodeSequence sequence1=default(XmlQueryNodeSequence);
        sequence1 = XmlQueryNodeSequence.CreateOrReuse(sequence1);
        XmlQueryNodeSequence tail1 = sequence1;
        XPathNavigator navigator1=default(XPathNavigator);
        navigator1 = SyncToNavigator(navigator1, context);
        if (navigator1.MoveToAttribute(runtime.GetAtomizedName(401), runtime.GetAtomizedName(1))) {
            tail1.AddClone(navigator1);
            tail1 = sequence1;
        }
        c(runtime1, sequence1);
        // ElementContentIterator is a struct, so the default value is not usable until Create has
        // run; MoveNext must not come first.
        ElementContentIterator children=default(ElementContentIterator);
        // Create takes the parent node, then the local name, then the namespace URI. Only element
        // children matching both names are yielded; text, comments and other element names are
        // skipped.
        children.Create(context, runtime.GetAtomizedName(402), runtime.GetAtomizedName(375));
        // With no matching children MoveNext returns false on the first call, so ep is not called
        // and the method ends after c.
        while (children.MoveNext()) {
            ep(runtime, children.Current);
        }
    }
    
    /// <summary>
    /// Same shape as dx: attribute 403 goes to c, then children with local name 404 in namespace
    /// 375 go to ep. The child namespace 375 is shared with dx, but the attribute namespace is
    /// index 1 as everywhere else.
    /// </summary>
    private static void dy(XmlQueryRuntime runtime, XPathNavigator context) {
        XmlQueryOutput output = runtime.Output;
        XmlQueryRuntime runtime1 = runtime;
        XmlQueryNodeSequence sequence1=default(XmlQueryNodeSequence);
        sequence1 = XmlQueryNodeSequence.CreateOrReuse(sequence1);
        XmlQueryNodeSequence tail1 = sequence1;
        XPathNavigator navigator1=default(XPathNavigator);
        navigator1 = SyncToNavigator(navigator1, context);
        if (navigator1.MoveToAttribute(runtime.GetAtomizedName(403), runtime.GetAtomizedName(1))) {
            tail1.AddClone(navigator1);
            tail1 = sequence1;
        }
        c(runtime1, sequence1);
        ElementContentIterator children=default(ElementContentIterator);
        // A child named 404 in any namespace other than 375 is not visited, even when its local
        // name matches.
        children.Create(context, runtime.GetAtomizedName(404), runtime.GetAtomizedName(375));
        while (children.MoveNext()) {
            ep(runtime, children.Current);
        }
    }
    
    /// <summary>
    /// Single-attribute step like dw, using local name 405 and handing the sequence to c whether or
    /// not the attribute was found.
    /// </summary>
    private static void dz(XmlQueryRuntime runtime, XPathNavigator context) {
        XmlQueryOutput output = runtime.Output;
        XmlQueryRuntime runtime1 = runtime;
        XmlQueryNodeSequence sequence1=default(XmlQueryNodeSequence);
        sequence1 = XmlQueryNodeSequence.CreateOrReuse(sequence1);
        XmlQueryNodeSequence tail1 = sequence1;
        XPathNavigator navigator1=default(XPathNavigator);
        navigator1 = SyncToNavigator(navigator1, context);
        if (navigator1.MoveToAttribute(runtime.GetAtomizedName(405), runtime.GetAtomizedName(1))) {
            tail1.AddClone(navigator1);
            tail1 = sequence1;
        }
        c(runtime1, sequence1);
    }
    
    /// <summary>
    /// Sends four attributes to b, one call each, in the order 0, 372, 406, 213. It then passes
    /// children with local name 378 in namespace 407 to ep. If only 372 is absent, b is still
    /// called four times, and the second call gets an empty sequence.
    /// </summary>
    private static void ea(XmlQueryRuntime runtime, XPathNavigator context) {
        XmlQueryOutput output = runtime.Output;
        XmlQueryRuntime runtime1 = runtime;
        XmlQueryNodeSequence sequence1=default(XmlQueryNodeSequence);
        sequence1 = XmlQueryNodeSequence.CreateOrReuse(sequence1);
        XmlQueryNodeSequence tail1 = sequence1;
        XPathNavigator navigator1=default(XPathNavigator);
        navigator1 = SyncToNavigator(navigator1, context);
        if (navigator1.MoveToAttribute(runtime.GetAtomizedName(0), runtime.GetAtomizedName(1))) {
            tail1.AddClone(navigator1);
            tail1 = sequence1;
        }
        b(runtime1, sequence1);
        // runtime2 is the same object as runtime; only the sequence and the navigator are new for
        // this attribute. Each b call therefore receives its own one-item-or-empty sequence.
        XmlQueryRuntime runtime2 = runtime;
        XmlQueryNodeSequence sequence2=default(XmlQueryNodeSequence);
        sequence2 = XmlQueryNodeSequence.CreateOrReuse(sequence2);
        XmlQueryNodeSequence tail2 = sequence2;
        XPathNavigator navigator2=default(XPathNavigator);
        navigator2 = SyncToNavigator(navigator2, context);
        if (navigator2.MoveToAttribute(runtime.GetAtomizedName(372), runtime.GetAtomizedName(1))) {
            tail2.AddClone(navigator2);
            tail2 = sequence2;
        }
        b(runtime2, sequence2);
        XmlQueryRuntime runtime3 = runtime;
        XmlQueryNodeSequence sequence3=default(XmlQueryNodeSequence);
        sequence3 = XmlQueryNodeSequence.CreateOrReuse(sequence3);
        XmlQueryNodeSequence tail3 = sequence3;
        XPathNavigator navigator3=default(XPathNavigator);
        navigator3 = SyncToNavigator(navigator3, context);
        if (navigator3.MoveToAttribute(runtime.GetAtomizedName(406), runtime.GetAtomizedName(1))) {
            tail3.AddClone(navigator3);
            tail3 = sequence3;
        }
        b(runtime3, sequence3);
        XmlQueryRuntime runtime4 = runtime;
        XmlQueryNodeSequence sequence4=default(XmlQueryNodeSequence);
        sequence4 = XmlQueryNodeSequence.CreateOrReuse(sequence4);
        XmlQueryNodeSequence tail4 = sequence4;
        XPathNavigator navigator4=default(XPathNavigator);
        navigator4 = SyncToNavigator(navigator4, context);
        if (navigator4.MoveToAttribute(runtime.GetAtomizedName(213), runtime.GetAtomizedName(1))) {
            tail4.AddClone(navigator4);
            tail4 = sequence4;
        }
        b(runtime4, sequence4);
        ElementContentIterator children=default(ElementContentIterator);
        // The namespace here is 407, not 375 as in dx and dy, so children of this element are
        // matched under a different name pair.
        children.Create(context, runtime.GetAtomizedName(378), runtime.GetAtomizedName(407));
        while (children.MoveNext()) {
            ep(runtime, children.Current);
        }
    }
    
    /// <summary>
    /// Sends three attributes, 382, 393 and 394, each to its own b call in that order. It reads no
    /// child elements of context.
    /// </summary>
    private static void eb(XmlQueryRuntime runtime, XPathNavigator context) {
        XmlQueryOutput output = runtime.Output;
        XmlQueryRuntime runtime1 = runtime;
        XmlQueryNodeSequence sequence1=default(XmlQueryNodeSequence);
        sequence1 = XmlQueryNodeSequence.CreateOrReuse(sequence1);
        XmlQueryNodeSequence tail1 = sequence1;
        XPathNavigator navigator1=default(XPathNavigator);
        navigator1 = SyncToNavigator(navigator1, context);
        if (navigator1.MoveToAttribute(runtime.GetAtomizedName(382), runtime.GetAtomizedName(1))) {
            tail1.AddClone(navigator1);
            tail1 = sequence1;
        }
        b(runtime1, sequence1);
        XmlQueryRuntime runtime2 = runtime;
        XmlQueryNodeSequence sequence2=default(XmlQueryNodeSequence);
        sequence2 = XmlQueryNodeSequence.CreateOrReuse(sequence2);
        XmlQueryNodeSequence tail2 = sequence2;
        XPathNavigator navigator2=default(XPathNavigator);
        navigator2 = SyncToNavigator(navigator2, context);
        if (navigator2.MoveToAttribute(runtime.GetAtomizedName(393), runtime.GetAtomizedName(1))) {
            tail2.AddClone(navigator2);
            tail2 = sequence2;
        }
        b(runtime2, sequence2);
        XmlQueryRuntime runtime3 = runtime;
        XmlQueryNodeSequence sequence3=default(XmlQueryNodeSequence);
        sequence3 = XmlQueryNodeSequence.CreateOrReuse(sequence3);
        XmlQueryNodeSequence tail3 = sequence3;
        XPathNavigator navigator3=default(XPathNavigator);
        navigator3 = SyncToNavigator(navigator3, context);
        if (navigator3.MoveToAttribute(runtime.GetAtomizedName(394), runtime.GetAtomizedName(1))) {
            tail3.AddClone(navigator3);
            tail3 = sequence3;
        }
        b(runtime3, sequence3);
    }
    
    /// <summary>
    /// Writes a literal "|", then passes each child of the document root with local name 408 in
    /// namespace 409 to ep, then writes "||". When nothing matches, this method writes only "|||".
    /// </summary>
    private static void ec(XmlQueryRuntime runtime, XPathNavigator context) {
        XmlQueryOutput output = runtime.Output;
        output.WriteString("|");
        ElementContentIterator children=default(ElementContentIterator);
        XPathNavigator navigator=default(XPathNavigator);
        navigator = SyncToNavigator(navigator, context);
        // MoveToRoot jumps to the document node, so the elements visited depend only on the
        // document, not on where context points. Only the root's direct children are checked, not
        // deeper descendants.
        navigator.MoveToRoot();
        children.Create(navigator, runtime.GetAtomizedName(408), runtime.GetAtomizedName(409));
        while (children.MoveNext()) {
            ep(runtime, children.Current);
        }
        // The closing "||" is written whether or not the loop matched anything, so both delimiters
        // always appear around whatever the loop produces.
        output.WriteString("||");
    }
    
    /// <summary>
    /// Runs sixteen attribute steps in a fixed order, then six passes over child elements.
    /// Attributes 0, 11, 411, 4, 414, 5, 416 and 418 go to b, and 257, 142, 410, 412, 413, 415, 417
    /// and 419 go to c. The two kinds of call interleave unevenly, so a reordered step must keep
    /// both its position and whether b or c receives it.
    /// </summary>
    private static void ed(XmlQueryRuntime runtime, XPathNavigator context) {
        XmlQueryOutput output = runtime.Output;
        XmlQueryRuntime runtime1 = runtime;
        XmlQueryNodeSequence sequence1=default(XmlQueryNodeSequence);
        sequence1 = XmlQueryNodeSequence.CreateOrReuse(sequence1);
        XmlQueryNodeSequence tail1 = sequence1;
        XPathNavigator navigator1=default(XPathNavigator);
        navigator1 = SyncToNavigator(navigator1, context);
        if (navigator1.MoveToAttribute(runtime.GetAtomizedName(0), runtime.GetAtomizedName(1))) {
            tail1.AddClone(navigator1);
            tail1 = sequence1;
        }
        // The first attribute, local name 0, goes to b. The next two, 257 and 142, both go to c
        // before b is used again.
        b(runtime1, sequence1);
        XmlQueryRuntime runtime2 = runtime;
        XmlQueryNodeSequence sequence2=default(XmlQueryNodeSequence);
        sequence2 = XmlQueryNodeSequence.CreateOrReuse(sequence2);
        XmlQueryNodeSequence tail2 = sequence2;
        XPathNavigator navigator2=default(XPathNavigator);
        navigator2 = SyncToNavigator(navigator2, context);
        if (navigator2.MoveToAttribute(runtime.GetAtomizedName(257), runtime.GetAtomizedName(1))) {
            tail2.AddClone(navigator2);
            tail2 = sequence2;
        }
        c(runtime2, sequence2);
        XmlQueryRuntime runtime3 = runtime;
        XmlQueryNodeSequence sequence3=default(XmlQueryNodeSequence);
        sequence3 = XmlQueryNodeSequence.CreateOrReuse(sequence3);
        XmlQueryNodeSequence tail3 = sequence3;
        XPathNavigator navigator3=default(XPathNavigator);
        navigator3 = SyncToNavigator(navigator3, context);
        if (navigator3.MoveToAttribute(runtime.GetAtomizedName(142), runtime.GetAtomizedName(1))) {
            tail3.AddClone(navigator3);
            tail3 = sequence3;
        }
        c(runtime3, sequence3);
        XmlQueryRuntime runtime4 = runtime;
        XmlQueryNodeSequence sequence4=default(XmlQueryNodeSequence);
        sequence4 = XmlQueryNodeSequence.CreateOrReuse(sequence4);
        XmlQueryNodeSequence tail4 = sequence4;
        XPathNavigator navigator4=default(XPathNavigator);
        navigator4 = SyncToNavigator(navigator4, context);
        if (navigator4.MoveToAttribute(runtime.GetAtomizedName(11), runtime.GetAtomizedName(1))) {
            tail4.AddClone(navigator4);
            tail4 = sequence4;
        }
        b(runtime4, sequence4);
        XmlQueryRuntime runtime5 = runtime;
        XmlQueryNodeSequence sequence5=default(XmlQueryNodeSequence);
        sequence5 = XmlQueryNodeSequence.CreateOrReuse(sequence5);
        XmlQueryNodeSequence tail5 = sequence5;
        XPathNavigator navigator5=default(XPathNavigator);
        navigator5 = SyncToNavigator(navigator5, context);
        if (navigator5.MoveToAttribute(runtime.GetAtomizedName(410), runtime.GetAtomizedName(1))) {
            tail5.AddClone(navigator5);
            tail5 = sequence5;
        }
        c(runtime5, sequence5);
        XmlQueryRuntime runtime6 = runtime;
        XmlQueryNodeSequence sequence6=default(XmlQueryNodeSequence);
        sequence6 = XmlQueryNodeSequence.CreateOrReuse(sequence6);
        XmlQueryNodeSequence tail6 = sequence6;
        XPathNavigator navigator6=default(XPathNavigator);
        navigator6 = SyncToNavigator(navigator6, context);
        if (navigator6.MoveToAttribute(runtime.GetAtomizedName(411), runtime.GetAtomizedName(1))) {
            tail6.AddClone(navigator6);
            tail6 = sequence6;
        }
        b(runtime6, sequence6);
        XmlQueryRuntime runtime7 = runtime;
        XmlQueryNodeSequence sequence7=default(XmlQueryNodeSequence);
        sequence7 = XmlQueryNodeSequence.CreateOrReuse(sequence7);
        XmlQueryNodeSequence tail7 = sequence7;
        XPathNavigator navigator7=default(XPathNavigator);
        navigator7 = SyncToNavigator(navigator7, context);
        if (navigator7.MoveToAttribute(runtime.GetAtomizedName(412), runtime.GetAtomizedName(1))) {
            tail7.AddClone(navigator7);
            tail7 = sequence7;
        }
        c(runtime7, sequence7);
        XmlQueryRuntime runtime8 = runtime;
        XmlQueryNodeSequence sequence8=default(XmlQueryNodeSequence);
        sequence8 = XmlQueryNodeSequence.CreateOrReuse(sequence8);
        XmlQueryNodeSequence tail8 = sequence8;
        XPathNavigator navigator8=default(XPathNavigator);
        navigator8 = SyncToNavigator(navigator8, context);
        if (navigator8.MoveToAttribute(runtime.GetAtomizedName(4), runtime.GetAtomizedName(1))) {
            tail8.AddClone(navigator8);
            tail8 = sequence8;
        }
        b(runtime8, sequence8);
        XmlQueryRuntime runtime9 = runtime;
        XmlQueryNodeSequence sequence9=default(XmlQueryNodeSequence);
        sequence9 = XmlQueryNodeSequence.CreateOrReuse(sequence9);
        XmlQueryNodeSequence tail9 = sequence9;
        XPathNavigator navigator9=default(XPathNavigator);
        navigator9 = SyncToNavigator(navigator9, context);
        if (navigator9.MoveToAttribute(runtime.GetAtomizedName(413), runtime.GetAtomizedName(1))) {
            tail9.AddClone(navigator9);
            tail9 = sequence9;
        }
        c(runtime9, sequence9);
        XmlQueryRuntime runtime10 = runtime;
        XmlQueryNodeSequence sequence10=default(XmlQueryNodeSequence);
        sequence10 = XmlQueryNodeSequence.CreateOrReuse(sequence10);
        XmlQueryNodeSequence tail10 = sequence10;
        XPathNavigator navigator10=default(XPathNavigator);
        navigator10 = SyncToNavigator(navigator10, context);
        if (navigator10.MoveToAttribute(runtime.GetAtomizedName(414), runtime.GetAtomizedName(1))) {
            tail10.AddClone(navigator10);
            tail10 = sequence10;
        }
        b(runtime10, sequence10);
        XmlQueryRuntime runtime11 = runtime;
        XmlQueryNodeSequence sequence11=default(XmlQueryNodeSequence);
        sequence11 = XmlQueryNodeSequence.CreateOrReuse(sequence11);
        XmlQueryNodeSequence tail11 = sequence11;
        XPathNavigator navigator11=default(XPathNavigator);
        navigator11 = SyncToNavigator(navigator11, context);
        if (navigator11.MoveToAttribute(runtime.GetAtomizedName(415), runtime.GetAtomizedName(1))) {
            tail11.AddClone(navigator11);
            tail11 = sequence11;
        }
        c(runtime11, sequence11);
        XmlQueryRuntime runtime12 = runtime;
        XmlQueryNodeSequence sequence12=default(XmlQueryNodeSequence);
        sequence12 = XmlQueryNodeSequence.CreateOrReuse(sequence12);
        XmlQueryNodeSequence tail12 = sequence12;
        XPathNavigator navigator12=default(XPathNavigator);
        navigator12 = SyncToNavigator(navigator12, context);
        if (navigator12.MoveToAttribute(runtime.GetAtomizedName(5), runtime.GetAtomizedName(1))) {
            tail12.AddClone(navigator12);
            tail12 = sequence12;
        }
        // Two b steps in a row here: attribute 5 and then attribute 416 both go to b before 417
        // goes to c.
        b(runtime12, sequence12);
        XmlQueryRuntime runtime13 = runtime;
        XmlQueryNodeSequence sequence13=default(XmlQueryNodeSequence);
        sequence13 = XmlQueryNodeSequence.CreateOrReuse(sequence13);
        XmlQueryNodeSequence tail13 = sequence13;
        XPathNavigator navigator13=default(XPathNavigator);
        navigator13 = SyncToNavigator(navigator13, context);
        if (navigator13.MoveToAttribute(runtime.GetAtomizedName(416), runtime.GetAtomizedName(1))) {
            tail13.AddClone(navigator13);
            tail13 = sequence13;
        }
        b(runtime13, sequence13);
        XmlQueryRuntime runtime14 = runtime;
        XmlQueryNodeSequence sequence14=default(XmlQueryNodeSequence);
        sequence14 = XmlQueryNodeSequence.CreateOrReuse(sequence14);
        XmlQueryNodeSequence tail14 = sequence14;
        XPathNavigator navigator14=default(XPathNavigator);
        navigator14 = SyncToNavigator(navigator14, context);
        if (navigator14.MoveToAttribute(runtime.GetAtomizedName(417), runtime.GetAtomizedName(1))) {
            tail14.AddClone(navigator14);
            tail14 = sequence14;
        }
        c(runtime14, sequence14);
        XmlQueryRuntime runtime15 = runtime;
        XmlQueryNodeSequence sequence15=default(XmlQueryNodeSequence);
        sequence15 = XmlQueryNodeSequence.CreateOrReuse(sequence15);
        XmlQueryNodeSequence tail15 = sequence15;
        XPathNavigator navigator15=default(XPathNavigator);
        navigator15 = SyncToNavigator(navigator15, context);
        if (navigator15.MoveToAttribute(runtime.GetAtomizedName(418), runtime.GetAtomizedName(1))) {
            tail15.AddClone(navigator15);
            tail15 = sequence15;
        }
        b(runtime15, sequence15);
        XmlQueryRuntime runtime16 = runtime;
        XmlQueryNodeSequence sequence16=default(XmlQueryNodeSequence);
        sequence16 = XmlQueryNodeSequence.CreateOrReuse(sequence16);
        XmlQueryNodeSequence tail16 = sequence16;
        XPathNavigator navigator16=default(XPathNavigator);
        navigator16 = SyncToNavigator(navigator16, context);
        if (navigator16.MoveToAttribute(runtime.GetAtomizedName(419), runtime.GetAtomizedName(1))) {
            tail16.AddClone(navigator16);
            tail16 = sequence16;
        }
        c(runtime16, sequence16);
        // Children are handled by name, not by their position in the document. All children named
        // 420 come first, then those named 65, 67, 6, 342 and 421, each in its own pass over
        // context. Given children in the order 65, 420, 65, ep sees the 420 element first and then
        // both 65 elements.
        ElementContentIterator children1=default(ElementContentIterator);
        children1.Create(context, runtime.GetAtomizedName(420), runtime.GetAtomizedName(409));
        while (children1.MoveNext()) {
            ep(runtime, children1.Current);
        }
        ElementContentIterator children2=default(ElementContentIterator);
        // Every one of these six passes uses namespace 409, the same one ec, ee and eh use for
        // their child names.
        children2.Create(context, runtime.GetAtomizedName(65), runtime.GetAtomizedName(409));
        while (children2.MoveNext()) {
            ep(runtime, children2.Current);
        }
        ElementContentIterator children3=default(ElementContentIterator);
        children3.Create(context, runtime.GetAtomizedName(67), runtime.GetAtomizedName(409));
        while (children3.MoveNext()) {
            ep(runtime, children3.Current);
        }
        ElementContentIterator children4=default(ElementContentIterator);
        children4.Create(context, runtime.GetAtomizedName(6), runtime.GetAtomizedName(409));
        while (children4.MoveNext()) {
            ep(runtime, children4.Current);
        }
        ElementContentIterator children5=default(ElementContentIterator);
        children5.Create(context, runtime.GetAtomizedName(342), runtime.GetAtomizedName(409));
        while (children5.MoveNext()) {
            ep(runtime, children5.Current);
        }
        ElementContentIterator children6=default(ElementContentIterator);
        children6.Create(context, runtime.GetAtomizedName(421), runtime.GetAtomizedName(409));
        while (children6.MoveNext()) {
            ep(runtime, children6.Current);
        }
    }
    
    /// <summary>
    /// Sends attribute 422 of context to b. Then, for each child named 423 in namespace 409, it
    /// sends that child's attribute 424 to b. These children are never passed to ep.
    /// </summary>
    private static void ee(XmlQueryRuntime runtime, XPathNavigator context) {
        XmlQueryOutput output = runtime.Output;
        XmlQueryRuntime runtime1 = runtime;
        XmlQueryNodeSequence sequence1=default(XmlQueryNodeSequence);
        sequence1 = XmlQueryNodeSequence.CreateOrReuse(sequence1);
        XmlQueryNodeSequence tail1 = sequence1;
        XPathNavigator navigator1=default(XPathNavigator);
        navigator1 = SyncToNavigator(navigator1, context);
        if (navigator1.MoveToAttribute(runtime.GetAtomizedName(422), runtime.GetAtomizedName(1))) {
            tail1.AddClone(navigator1);
            tail1 = sequence1;
        }
        b(runtime1, sequence1);
        ElementContentIterator children=default(ElementContentIterator);
        children.Create(context, runtime.GetAtomizedName(423), runtime.GetAtomizedName(409));
        // childSequence and childNavigator are declared outside the loop. From the second child
        // on, CreateOrReuse clears and refills the same sequence, so b gets the same sequence
        // object every time, holding only the current child's attribute.
        XmlQueryNodeSequence childSequence=default(XmlQueryNodeSequence);
        XPathNavigator childNavigator=default(XPathNavigator);
        while (children.MoveNext()) {
            XmlQueryRuntime childRuntime = runtime;
            childSequence = XmlQueryNodeSequence.CreateOrReuse(childSequence);
            XmlQueryNodeSequence childTail = childSequence;
            // children.Current, not context, is the base of this lookup, so attribute 424 is read
            // from the child being visited.
            childNavigator = SyncToNavigator(childNavigator, children.Current);
            // Given three such children where only the middle one lacks 424, b runs four times in
            // all, and the third call receives an empty sequence.
            if (childNavigator.MoveToAttribute(runtime.GetAtomizedName(424), runtime.GetAtomizedName(1))) {
                childTail.AddClone(childNavigator);
                childTail = childSequence;
            }
            b(childRuntime, childSequence);
        }
    }
    
    /// <summary>
    /// Sends three attributes: 12 to b, 208 to c, then 425 to b. It visits no child elements.
    /// </summary>
    private static void ef(XmlQueryRuntime runtime, XPathNavigator context) {
        XmlQueryOutput output = runtime.Output;
        XmlQueryRuntime runtime1 = runtime;
        XmlQueryNodeSequence sequence1=default(XmlQueryNodeSequence);
        sequence1 = XmlQueryNodeSequence.CreateOrReuse(sequence1);
        XmlQueryNodeSequence tail1 = sequence1;
        XPathNavigator navigator1=default(XPathNavigator);
        navigator1 = SyncToNavigator(navigator1, context);
        if (navigator1.MoveToAttribute(runtime.GetAtomizedName(12), runtime.GetAtomizedName(1))) {
            tail1.AddClone(navigator1);
            tail1 = sequence1;
        }
        b(runtime1, sequence1);
        XmlQueryRuntime runtime2 = runtime;
        XmlQueryNodeSequence sequence2=default(XmlQueryNodeSequence);
        sequence2 = XmlQueryNodeSequence.CreateOrReuse(sequence2);
        XmlQueryNodeSequence tail2 = sequence2;
        XPathNavigator navigator2=default(XPathNavigator);
        navigator2 = SyncToNavigator(navigator2, context);
        if (navigator2.MoveToAttribute(runtime.GetAtomizedName(208), runtime.GetAtomizedName(1))) {
            tail2.AddClone(navigator2);
            tail2 = sequence2;
        }
        c(runtime2, sequence2);
        XmlQueryRuntime runtime3 = runtime;
        XmlQueryNodeSequence sequence3=default(XmlQueryNodeSequence);
        sequence3 = XmlQueryNodeSequence.CreateOrReuse(sequence3);
        XmlQueryNodeSequence tail3 = sequence3;
        XPathNavigator navigator3=default(XPathNavigator);
        navigator3 = SyncToNavigator(navigator3, context);
        if (navigator3.MoveToAttribute(runtime.GetAtomizedName(425), runtime.GetAtomizedName(1))) {
            tail3.AddClone(navigator3);
            tail3 = sequence3;
        }
        b(runtime3, sequence3);
    }
    
    /// <summary>
    /// Begins with the same two steps as ef, 12 to b and 208 to c, so a change to that shared start
    /// needs making in both methods. It then sends 284 and 283 to c, in that order, and 426 to b,
    /// and visits no child elements.
    /// </summary>
    private static void eg(XmlQueryRuntime runtime, XPathNavigator context) {
        XmlQueryOutput output = runtime.Output;
        XmlQueryRuntime runtime1 = runtime;
        XmlQueryNodeSequence sequence1=default(XmlQueryNodeSequence);
        sequence1 = XmlQueryNodeSequence.CreateOrReuse(sequence1);
        XmlQueryNodeSequence tail1 = sequence1;
        XPathNavigator navigator1=default(XPathNavigator);
        navigator1 = SyncToNavigator(navigator1, context);
        if (navigator1.MoveToAttribute(runtime.GetAtomizedName(12), runtime.GetAtomizedName(1))) {
            tail1.AddClone(navigator1);
            tail1 = sequence1;
        }
        b(runtime1, sequence1);
        XmlQueryRuntime runtime2 = runtime;
        XmlQueryNodeSequence sequence2=default(XmlQueryNodeSequence);
        sequence2 = XmlQueryNodeSequence.CreateOrReuse(sequence2);
        XmlQueryNodeSequence tail2 = sequence2;
        XPathNavigator navigator2=default(XPathNavigator);
        navigator2 = SyncToNavigator(navigator2, context);
        if (navigator2.MoveToAttribute(runtime.GetAtomizedName(208), runtime.GetAtomizedName(1))) {
            tail2.AddClone(navigator2);
            tail2 = sequence2;
        }
        c(runtime2, sequence2);
        XmlQueryRuntime runtime3 = runtime;
        XmlQueryNodeSequence sequence3=default(XmlQueryNodeSequence);
        sequence3 = XmlQueryNodeSequence.CreateOrReuse(sequence3);
        XmlQueryNodeSequence tail3 = sequence3;
        XPathNavigator navigator3=default(XPathNavigator);
        navigator3 = SyncToNavigator(navigator3, context);
        // 284 is processed before 283, so the call order does not follow the numeric order of the
        // name indices.
        if (navigator3.MoveToAttribute(runtime.GetAtomizedName(284), runtime.GetAtomizedName(1))) {
            tail3.AddClone(navigator3);
            tail3 = sequence3;
        }
        c(runtime3, sequence3);
        XmlQueryRuntime runtime4 = runtime;
        XmlQueryNodeSequence sequence4=default(XmlQueryNodeSequence);
        sequence4 = XmlQueryNodeSequence.CreateOrReuse(sequence4);
        XmlQueryNodeSequence tail4 = sequence4;
        XPathNavigator navigator4=default(XPathNavigator);
        navigator4 = SyncToNavigator(navigator4, context);
        if (navigator4.MoveToAttribute(runtime.GetAtomizedName(283), runtime.GetAtomizedName(1))) {
            tail4.AddClone(navigator4);
            tail4 = sequence4;
        }
        c(runtime4, sequence4);
        XmlQueryRuntime runtime5 = runtime;
        XmlQueryNodeSequence sequence5=default(XmlQueryNodeSequence);
        sequence5 = XmlQueryNodeSequence.CreateOrReuse(sequence5);
        XmlQueryNodeSequence tail5 = sequence5;
        XPathNavigator navigator5=default(XPathNavigator);
        navigator5 = SyncToNavigator(navigator5, context);
        if (navigator5.MoveToAttribute(runtime.GetAtomizedName(426), runtime.GetAtomizedName(1))) {
            tail5.AddClone(navigator5);
            tail5 = sequence5;
        }
        b(runtime5, sequence5);
    }
    
    /// <summary>
    /// Only passes children with local name 108 in namespace 409 to ep, in document order. No
    /// attribute of context is read, so nothing goes to b or c from here.
    /// </summary>
    private static void eh(XmlQueryRuntime runtime, XPathNavigator context) {
        XmlQueryOutput output = runtime.Output;
        ElementContentIterator children=default(ElementContentIterator);
        // When context has no such children, the loop body never runs and the method has no effect
        // of its own.
        children.Create(context, runtime.GetAtomizedName(108), runtime.GetAtomizedName(409));
        while (children.MoveNext()) {
            ep(runtime, children.Current);
        }
    }
}
#pragma warning restore 1591
