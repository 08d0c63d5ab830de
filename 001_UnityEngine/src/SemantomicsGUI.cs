/*
 * Picks three reference citations for the brain region named by the static currentArea string and
 * holds them in paper1, paper2 and paper3. When Unity calls Start, it looks up the scene object
 * named "CE", takes its CompositionEngine and stores the graph viewer controller read from it.
 * selectPapers takes no arguments and returns nothing: it reads currentArea and writes the three
 * paper fields, so currentArea must be set before it runs and the fields are read afterwards. Each
 * region's "Right" and "Left" labels share one set of citations, and an unmatched label leaves the
 * previous citations in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Xml.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Unity creates this as a component and calls Start and Update itself. Its public fields can be
/// read and written by other scripts and, where Unity can serialize their type, edited in the
/// Inspector.
/// </summary>
public class SemantomicsGUI : MonoBehaviour
{
    /// <summary>
    /// Set only in Start, and only when an object named CE exists. Otherwise it stays null for the
    /// life of the component.
    /// </summary>
    private GraphViewerController gv;
    /// <summary>
    /// Like gv, this is assigned once in Start and stays null if no CE object was found.
    /// </summary>
    private CompositionEngine ce;
    /// <summary>
    /// Being static, this value is shared by every SemantomicsGUI instance, and Unity does not
    /// serialize it. Any script can change it. The starting value "--" matches no case in
    /// selectPapers, so calling that method before an area is set leaves the papers untouched.
    /// </summary>
    public static string currentArea = "--";
    /// <summary>
    /// Starts as an empty list rather than null, so code that adds to or counts it needs no null
    /// check.
    /// </summary>
    private List<string> splitWikipedia = new List<string>();
    /// <summary>
    /// Also starts empty instead of null. Being public, it can be filled from outside this class.
    /// </summary>
    public List<region> regionInfo = new List<region>();
    public float AverageStrength;
    public int NumberNodes;
    public int NumberConnections;
    public string metadataURL;
    private GraphModel.Node clickedNode;

    /// <summary>
    /// The three citation strings chosen by selectPapers. They keep whatever they held before when
    /// currentArea matches no case, so a stale citation can remain visible after an unknown area is
    /// set.
    /// </summary>
    public string paper1;
    public string paper2;
    public string paper3;

    // Use this for initialization
    void Start()
    {
        // GameObject.Find searches the loaded scenes by name, returns only active objects, and
        // returns null when none matches. Doing this once in Start avoids repeating the search
        // each frame.
        GameObject ceGO = GameObject.Find("CE");
        // Without a CE object both references stay null, and any later use of ce or gv has to cope
        // with that.
        if (ceGO != null)
        {
            // The CE object is expected to carry a CompositionEngine, because the next line reads
            // from the result without checking it.
            ce = ceGO.GetComponent<CompositionEngine>();
            // gv takes the value ce.cc holds at this moment. If ce.cc is reassigned later, gv
            // still refers to the earlier object.
            gv = ce.cc;
        }
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Chooses citations purely from currentArea, taking no parameters and returning nothing. Its
    /// only effect is to overwrite paper1, paper2 and paper3 together, or to leave all three alone
    /// when there is no match. For example, with currentArea set to "Entorhinal Left", all three
    /// fields get the entorhinal citations. With "Entorhinal" alone, no label matches and nothing
    /// changes.
    /// </summary>
    private void selectPapers()
    {
        // A C# switch on a string compares by exact, case-sensitive ordinal equality. A null
        // currentArea matches no label. There is no default section, so any value not listed below
        // is silently ignored.
        switch(currentArea)
        {
            // Stacked case labels share one body, so "Frontalpole Right" and "Frontalpole Left"
            // give identical citations. Adding a new label to a group only needs another case line
            // here.
            case "Frontalpole Right":
            case "Frontalpole Left":
                paper1 = "Miyake, Akira, et al. 'The unity and diversity of executive functions and their contributions to complex 'frontal lobe' tasks: A latent variable analysis.'Cognitive psychology 41.1 (2000): 49-100.";
                paper2 = "Nelson, Hazel E. 'A modified card sorting test sensitive to frontal lobe defects.'Cortex 12.4 (1976): 313-324.";
                paper3 = "Benton, Arthur L. 'Differential behavioral effects in frontal lobe disease.'Neuropsychologia 6.1 (1968): 53-60.";
                // C# does not allow control to fall from one non-empty section into the next, so
                // every group must end with break. Stacked empty labels are the only way to share
                // a body.
                break;
            // This group's paper2 text is also used by the Rostralmiddlefrontal group, and its
            // paper1 text by the Superiorparietal group. The copies are separate literals, so
            // changing one does not change the others.
            case "Caudalmiddlefrontal Right":
            case "Caudalmiddlefrontal Left":
                paper1 = "Petrides, M., & Pandya, D. N. (1984). Projections to the frontal cortex from the posterior parietal region in the rhesus monkey. Journal of Comparative Neurology, 228(1), 105-116.";
                paper2 = "Amodio, D. M., & Frith, C. D. (2006). Meeting of minds: the medial frontal cortex and social cognition. Nature Reviews Neuroscience, 7(4), 268-277.";
                paper3 = "Condé, F., Maire‐lepoivre, E., Audinat, E., & Crepel, F. (1995). Afferent connections of the medial frontal cortex of the rat. II. Cortical and subcortical afferents. Journal of Comparative Neurology, 352(4), 567-593.";
                break;
            // Unlike most labels, this one has a space inside the region name. "Superiorfrontal
            // Right" would therefore not match and would leave the papers unchanged.
            case "Superior frontal Right":
            case "Superior frontal Left":
                paper1 = "Courtney, S. M., Petit, L., Maisog, J. M., Ungerleider, L. G., & Haxby, J. V. (1998). An area specialized for spatial working memory in human frontal cortex. Science, 279(5355), 1347-1351.";
                paper2 = "Petrides, M., Alivisatos, B., Evans, A. C., & Meyer, E. (1993). Dissociation of human mid-dorsolateral from posterior dorsolateral frontal cortex in memory processing. Proceedings of the National Academy of sciences, 90(3), 873-877.";
                paper3 = "Benevento, L. A., Fallon, J., Davis, B. J., & Rezak, M. (1977). Auditory-visual interaction in single cells in the cortex of the superior temporal sulcus and the orbital frontal cortex of the macaque monkey. Experimental neurology, 57(3), 849-872.";
                break;

            // Four labels from two regions share one body. Setting currentArea to
            // "Medialorbitofrontal Left" gives exactly the same three strings as
            // "Lateralorbitofrontal Right".
            case "Lateralorbitofrontal Right":
            case "Lateralorbitofrontal Left":
            case "Medialorbitofrontal Right":
            case "Medialorbitofrontal Left":
                paper1 = "Bechara, Antoine, Hanna Damasio, and Antonio R. Damasio. 'Emotion, decision making and the orbitofrontal cortex.' Cerebral cortex 10.3 (2000): 295-307.";
                paper2 = "O'Doherty, John, et al. 'Abstract reward and punishment representations in the human orbitofrontal cortex.' Nature neuroscience 4.1 (2001): 95-102.";
                paper3 = "Rolls, Edmund T. 'The orbitofrontal cortex and reward.' Cerebral cortex 10.3 (2000): 284-294.";
                break;

            // Another label with a space inside it: only "Temporal pole Right" or "Temporal pole
            // Left" matches here, not "Temporalpole Right".
            case "Temporal pole Right":
            case "Temporal pole Left":
                paper1 = "Petrides, Michael, and Brenda Milner. 'Deficits on subject-ordered tasks after frontal-and temporal-lobe lesions in man.' Neuropsychologia 20.3 (1982): 249-262.";
                paper2 = "Squire, Larry R., and Stuart Zola-Morgan. 'The medial temporal lobe memory system.' Science 253.5026 (1991): 1380-1386.";
                paper3 = "Milner, Brenda. 'Psychological defects produced by temporal lobe excision.'Research Publications of the Association for Research in Nervous & Mental Disease (1958).";
                break;

            // Matching depends on capitals too. "Inferiortemporal Left" selects these citations,
            // while "InferiorTemporal Left" matches nothing and keeps the previous values.
            case "Inferiortemporal Right":
            case "Inferiortemporal Left":
                paper1 = "Chelazzi, L., Miller, E. K., Duncan, J., & Desimone, R. (1993). A neural basis for visual search in inferior temporal cortex.";
                paper2 = "Logothetis, N. K., Pauls, J., & Poggio, T. (1995). Shape representation in the inferior temporal cortex of monkeys. Current Biology, 5(5), 552-563.";
                paper3 = "Hung, C. P., Kreiman, G., Poggio, T., & DiCarlo, J. J. (2005). Fast readout of object identity from macaque inferior temporal cortex. Science, 310(5749), 863-866.";
                break;

            // The side suffix must be exactly " Right" or " Left" after a single space. A value
            // like "Postcentral-Left" or "Postcentral Left " with a trailing space falls through
            // with no effect.
            case "Postcentral Right":
            case "Postcentral Left":
                paper1 = "Powell, THOMAS PS, and VERNON B. Mountcastle. 'Some aspects of the functional organization of the cortex of the postcentral gyrus of the monkey: a correlation of findings obtained in a single unit analysis with cytoarchitecture.'Bull Johns Hopkins Hosp 105.133-62 (1959).";
                paper2 = "Corkin, Suzanne, Brenda Milner, and Theodore Rasmussen. Somatosensory thresholds: Contrasting effects of postcentral-gyrus and posterior parietal-lobe excisions.' Archives of Neurology 23.1 (1970): 41-58.";
                paper3 = "Randolph, Mary, and Josephine Semmes. 'Behavioral consequences of selective subtotal ablations in the postcentral gyrus ofMacaca mulatta.' Brain research 70.1 (1974): 55-70.";
                break;

            // Six labels from three region names lead here, the largest shared group in the
            // switch. Splitting one of them off needs its own case section with its own break.
            case "Cingulate Right":
            case "Cingulate Left":
            case "Rostralanteriorcingulate Right":
            case "Rostralanteriorcingulate Left":
            case "Caudalanteriorcingulate Right":
            case "Caudalanteriorcingulate Left":
                paper1 = "Bush, George, Phan Luu, and Michael I. Posner. 'Cognitive and emotional influences in anterior cingulate cortex.' Trends in cognitive sciences 4.6 (2000): 215-222.";
                paper2 = "Carter, Cameron S., et al. 'Anterior cingulate cortex, error detection, and the online monitoring of performance.' Science 280.5364 (1998): 747-749.";
                paper3 = "MacDonald, Angus W., et al. 'Dissociating the role of the dorsolateral prefrontal and anterior cingulate cortex in cognitive control.' Science 288.5472 (2000): 1835-1838.";
                break;

            // Kept apart from the Cingulate group above, so "Posteriorcingulate Right" gets a
            // different set of three citations from "Cingulate Right".
            case "Posteriorcingulate Right":
            case "Posteriorcingulate Left":
                paper1 = "Minoshima, S., Giordani, B., Berent, S., Frey, K. A., Foster, N. L., & Kuhl, D. E. (1997). Metabolic reduction in the posterior cingulate cortex in very early Alzheimer's disease.";
                paper2 = "Minoshima, S., Foster, N., & Kuhl, D. (1994). Posterior cingulate cortex in Alzheimer's disease. The Lancet, 344(8926), 895.";
                paper3 = "Fransson, P., & Marrelec, G. (2008). The precuneus/posterior cingulate cortex plays a pivotal role in the default mode network: Evidence from a partial correlation network analysis. Neuroimage, 42(3), 1178-1184.";
                break;

            // Same pattern as the cingulate groups: each side label picks the same three strings,
            // and the assignments replace all three fields at once.
            case "Isthmuscingulate Right":
            case "Isthmuscingulate Left":
                paper1 = "Van Hoesen, G. W., Morecraft, R. J., & Vogt, B. A. (1993). Connections of the monkey cingulate cortex. In Neurobiology of cingulate cortex and limbic thalamus (pp. 249-284). Birkhäuser Boston.";
                paper2 = "Desikan, R. S., Ségonne, F., Fischl, B., Quinn, B. T., Dickerson, B. C., Blacker, D., ... & Killiany, R. J. (2006). An automated labeling system for subdividing the human cerebral cortex on MRI scans into gyral based regions of interest. Neuroimage, 31(3), 968-980.";
                paper3 = "Hong, L. E., Gu, H., Yang, Y., Ross, T. J., Salmeron, B. J., Buchholz, B., ... & Stein, E. A. (2009). Association of nicotine addiction and nicotine's actions with separate cingulate cortex functional circuits. Archives of general psychiatry, 66(4), 431-441.";
                break;

            // All three fields are assigned before break, so no citation from an earlier area
            // survives once this group matches.
            case "Supramarginal Right":
            case "Supramarginal Left":
                paper1 = "Steinmetz, H., Rademacher, J., Jäncke, L., Huang, Y., Thron, A., & Zilles, K. (1990). Total surface of temporoparietal intrasylvian cortex: diverging Left-right asymmetries. Brain and language, 39(3), 357-372.";
                paper2 = "Wiener, M., Turkeltaub, P. E., & Coslett, H. B. (2010). Implicit timing activates the left inferior parietal cortex. Neuropsychologia, 48(13), 3967-3971.";
                paper3 = "Ehrsson, H. H., Fagergren, A., Jonsson, T., Westling, G., Johansson, R. S., & Forssberg, H. (2000). Cortical activity in precision-versus power-grip tasks: an fMRI study. Journal of neurophysiology, 83(1), 528-536.";
                break;

            // paper2 here is the same citation text as paper1 in the Caudalmiddlefrontal group.
            // Both are literal copies, so a correction must be made in each place.
            case "Superiorparietal Right":
            case "Superiorparietal Left":
                paper1 = "Corbetta, M., Shulman, G. L., Miezin, F. M., & Petersen, S. E. (1995). Superior parietal cortex activation during spatial attention shifts and visual feature conjunction. Science, 270(5237), 802-805.";
                paper2 = "Petrides, M., & Pandya, D. N. (1984). Projections to the frontal cortex from the posterior parietal region in the rhesus monkey. Journal of Comparative Neurology, 228(1), 105-116.";
                paper3 = "Sakata, H., Takaoka, Y., Kawarasaki, A., & Shibutani, H. (1973). Somatosensory properties of neurons in the superior parietal cortex (area 5) of the rhesus monkey. Brain research, 64, 85-102.";
                break;

            // When currentArea is "Inferiorparietal Right", the switch jumps straight to this body
            // by label, so the order of groups in the source does not affect which one is chosen.
            case "Inferiorparietal Right":
            case "Inferiorparietal Left":
                paper1 = "Rivera, S. M., Reiss, A. L., Eckert, M. A., & Menon, V. (2005). Developmental changes in mental arithmetic: evidence for increased functional specialization in the left inferior parietal cortex. Cerebral Cortex, 15(11), 1779-1790.";
                paper2 = "Caspers, S., Geyer, S., Schleicher, A., Mohlberg, H., Amunts, K., & Zilles, K. (2006). The human inferior parietal cortex: cytoarchitectonic parcellation and interindividual variability. Neuroimage, 33(2), 430-448.";
                paper3 = "Chong, T. T. J., Cunnington, R., Williams, M. A., Kanwisher, N., & Mattingley, J. B. (2008). fMRI adaptation reveals mirror neurons in human inferior parietal cortex. Current biology, 18(20), 1576-1580.";
                break;

            // The three strings are assigned as given, and no checking or formatting is applied to
            // them before they land in the public fields.
            case "Cuneus Right":
            case "Cuneus Left":
                paper1 = "Vanni, S., Tanskanen, T., Seppä, M., Uutela, K., & Hari, R. (2001). Coinciding early activation of the human primary visual cortex and anteromedial cuneus. Proceedings of the National Academy of Sciences, 98(5), 2776-2780.";
                paper2 = "Adriano, E. A., Arana, S., & Cordeiro, N. S. (2006). Myxobolus cuneus n. sp.(Myxosporea) infecting the connective tissue of Piaractus mesopotamicus (Pisces: Characidae) in Brazil: histopathology and ultrastructure. Parasite, 13(2), 137-142.";
                paper3 = "Whitford, T. J., Wood, S. J., Yung, A., Cocchi, L., Berger, G., Shenton, M. E., ... & Amminger, G. P. (2012). Structural abnormalities in the cuneus associated with Herpes Simplex Virus (type 1) infection in people at ultra high risk of developing psychosis. Schizophrenia research, 135(1), 175-180.";
                break;

            // Either side label replaces every paper field with this group's citations and then
            // leaves the switch.
            case "Pericalcarine Right":
            case "Pericalcarine Left":
                paper1 = "Jenkins, T. M., Ciccarelli, O., Atzori, M., Wheeler-Kingshott, C. A. M., Miller, D. H., Thompson, A. J., & Toosy, A. T. (2011). Early pericalcarine atrophy in acute optic neuritis is associated with conversion to multiple sclerosis. Journal of Neurology, Neurosurgery & Psychiatry, 82(9), 1017-1021.";
                paper2 = "Bugg, J. M., & Head, D. (2011). Exercise moderates age-related atrophy of the medial temporal lobe. Neurobiology of aging, 32(3), 506-514.";
                paper3 = "Henderson, J. M., Choi, W., & Luke, S. G. (2014). Morphology of primary visual cortex predicts individual differences in fixation duration during text reading. Journal of cognitive neuroscience, 26(12), 2880-2888.";
                break;

            // As with every group, this body runs for both side labels and assigns all three
            // fields before break.
            case "Lateraloccipital Right":
            case "Lateraloccipital Left":
                paper1 = "Larsson, J., & Heeger, D. J. (2006). Two retinotopic visual areas in human lateral occipital cortex. The Journal of Neuroscience, 26(51), 13128-13142.";
                paper2 = "Tallon-Baudry, C., Bertrand, O., Hénaff, M. A., Isnard, J., & Fischer, C. (2005). Attention modulates gamma-band oscillations differently in the human lateral occipital cortex and fusiform gyrus. Cerebral Cortex, 15(5), 654-662.";
                paper3 = "Malach, R., Reppas, J. B., Benson, R. R., Kwong, K. K., Jiang, H., Kennedy, W. A., ... & Tootell, R. B. (1995). Object-related activity revealed by functional magnetic resonance imaging in human occipital cortex. Proceedings of the National Academy of Sciences, 92(18), 8135-8139.";
                break;

            // Besides assigning the citations, this group writes "MATCH FUSIFORM" to the Unity
            // console each time a Fusiform label is selected. It is the only group with a side
            // effect beyond the three fields.
            case "Fusiform Right":
            case "Fusiform Left":
                Debug.Log("MATCH FUSIFORM");
                paper1 = "McCandliss, B. D., Cohen, L., & Dehaene, S. (2003). The visual word form area: expertise for reading in the fusiform gyrus. Trends in cognitive sciences, 7(7), 293-299.";
                paper2 = "McCarthy, G., Puce, A., Gore, J. C., & Allison, T. (1997). Face-specific processing in the human fusiform gyrus. Journal of cognitive neuroscience, 9(5), 605-610.";
                paper3 = "Wojciulik, E., Kanwisher, N., & Driver, J. (1998). Covert visual attention modulates face-specific activity in the human fusiform gyrus: fMRI study. Journal of Neurophysiology, 79(3), 1574-1578.";
                break;

            // A matching label replaces all three citations. No other state in the component
            // changes.
            case "Parahippocampal Right":
            case "Parahippocampal Left":
                paper1 = "Goldman-Rakic, P. S., Selemon, L. D., & Schwartz, M. L. (1984). Dual pathways connecting the dorsolateral prefrontal cortex with the hippocampal formation and parahippocampal cortex in the rhesus monkey. Neuroscience, 12(3), 719-743.";
                paper2 = "Zola-Morgan, S., Squire, L. R., Amaral, D. G., & Suzuki, W. A. (1989). Lesions of perirhinal and parahippocampal cortex that spare the amygdala and hippocampal formation produce severe memory impairment. The Journal of Neuroscience, 9(12), 4355-4370.";
                paper3 = "Bohbot, V. D., Kalina, M., Stepankova, K., Spackova, N., Petrides, M., & Nadel, L. Y. N. N. (1998). Spatial memory deficits in patients with lesions to the right hippocampus and to the right parahippocampal cortex. Neuropsychologia, 36(11), 1217-1238.";
                break;

            // After this runs for "Entorhinal Right", paper1, paper2 and paper3 all hold
            // entorhinal citations until a later call matches a different label.
            case "Entorhinal Right":
            case "Entorhinal Left":
                paper1 = "Hafting, T., Fyhn, M., Molden, S., Moser, M. B., & Moser, E. I. (2005). Microstructure of a spatial map in the entorhinal cortex. Nature, 436(7052), 801-806.";
                paper2 = "Insausti, R., Amaral, D. G., & Cowan, W. M. (1987). The entorhinal cortex of the monkey: II. Cortical afferents. Journal of Comparative Neurology, 264(3), 356-395.";
                paper3 = "Gómez-Isla, T., Price, J. L., McKeel Jr, D. W., Morris, J. C., Growdon, J. H., & Hyman, B. T. (1996). Profound loss of layer II entorhinal cortex neurons occurs in very mild Alzheimer’s disease. The Journal of neuroscience, 16(14), 4491-4500.";
                break;

            // Like the other groups, the same three strings are used for both hemispheres. Giving
            // each side its own citations would mean splitting these labels into separate
            // sections.
            case "Middletemporal Right":
            case "Middletemporal Left":
                paper1 = "Chao, L. L., Haxby, J. V., & Martin, A. (1999). Attribute-based neural substrates in temporal cortex for perceiving and knowing about objects. Nature neuroscience, 2(10), 913-919.";
                paper2 = "Chen, W. R., Lee, S., Kato, K., Spencer, D. D., Shepherd, G. M., & Williamson, A. (1996). Long-term modifications of synaptic efficacy in the human inferior and middle temporal cortex. Proceedings of the National Academy of Sciences, 93(15), 8011-8015.";
                paper3 = "Haxby, J. V., Gobbini, M. I., Furey, M. L., Ishai, A., Schouten, J. L., & Pietrini, P. (2001). Distributed and overlapping representations of faces and objects in ventral temporal cortex. Science, 293(5539), 2425-2430.";
                break;

            // Only the exact spellings "Bankssts Right" and "Bankssts Left" reach this body. Any
            // other capitalization falls through with no change.
            case "Bankssts Right":
            case "Bankssts Left":
                paper1 = "Zeki, S. M. (1974). Functional organization of a visual area in the posterior bank of the superior temporal sulcus of the rhesus monkey. The Journal of Physiology, 236(3), 549-573.";
                paper2 = "Seltzer, B., & Pandya, D. N. (1978). Afferent cortical connections and architectonics of the superior temporal sulcus and surrounding cortex in the rhesus monkey. Brain research, 149(1), 1-24.";
                paper3 = "Dubner, R., & Zeki, S. M. (1971). Response properties and receptive fields of cells in an anatomically defined region of the superior temporal sulcus in the monkey. Brain research, 35(2), 528-532.";
                break;

            // All three assignments run unconditionally once either label matches, and then the
            // switch ends.
            case "Superiortemporal Right":
            case "Superiortemporal Left":
                paper1 = "Friederici, A. D., Rüschemeyer, S. A., Hahne, A., & Fiebach, C. J. (2003). The role of Left inferior frontal and superior temporal cortex in sentence comprehension: localizing syntactic and semantic processes. Cerebral cortex, 13(2), 170-177.";
                paper2 = "Iacoboni, M., Koski, L. M., Brass, M., Bekkering, H., Woods, R. P., Dubeau, M. C., ... & Rizzolatti, G. (2001). Reafferent copies of imitated actions in the Right superior temporal cortex. Proceedings of the national academy of sciences, 98(24), 13995-13999.";
                paper3 = "Hasselmo, M. E., Rolls, E. T., & Baylis, G. C. (1989). The role of expression and identity in the face-selective responses of neurons in the temporal visual cortex of the monkey. Behavioural brain research, 32(3), 203-218.";
                break;

            // Both side labels lead to the same body. The three fields are set together, so they
            // never mix citations from two areas.
            case "Transversetemporal Right":
            case "Transversetemporal Left":
                paper1 = "Chi, J. G., Dooling, E. C., & Gilles, F. H. (1977). Left-right asymmetries of the temporal speech areas of the human fetus. Archives of Neurology, 34(6), 346-348.";
                paper2 = "Nolte, J., & Sundsten, J. (2002). The human brain: an introduction to its functional anatomy (Vol. 5, p. 650). St. Louis: Mosby.";
                paper3 = "Puce, A., Allison, T., Bentin, S., Gore, J. C., & McCarthy, G. (1998). Temporal cortex activation in humans viewing eye and mouth movements. The Journal of Neuroscience, 18(6), 2188-2199.";
                break;

            // paper2 and paper3 here are the same literal texts as in the Cingulate group. Editing
            // them in one place leaves the other group's copies as they were.
            case "Lingual Right":
            case "Lingual Left":
                paper1 = "Mechelli, Andrea, et al. 'Differential effects of word length and visual contrast in the fusiform and lingual gyri during.' Proceedings of the Royal Society of London. Series B: Biological Sciences 267.1455 (2000): 1909-1913.";
                paper2 = "Carter, Cameron S., et al. 'Anterior cingulate cortex, error detection, and the online monitoring of performance.' Science 280.5364 (1998): 747-749.";
                paper3 = "MacDonald, Angus W., et al. 'Dissociating the role of the dorsolateral prefrontal and anterior cingulate cortex in cognitive control.' Science 288.5472 (2000): 1835-1838.";
                break;

            // A matching label sets the three fields, and the switch exits at break.
            case "Precuneus Right":
            case "Precuneus Left":
                paper1 = "Fogassi, Leonardo, Pier Francesco Ferrari, Benno Gesierich, Stefano Rozzi, Fabian Chersi, and Giacomo Rizzolatti. 'Parietal lobe: from action organization to intention understanding.' Science 308, no. 5722 (2005): 662-667.";
                paper2 = "Karnath, Hans-Otto, Susanne Ferber, and Marc Himmelbach. Spatial awareness is a function of the temporal not the posterior parietal lobe.' Nature 411, no. 6840 (2001): 950-953.";
                paper3 = "Wagner, Anthony D., Benjamin J. Shannon, Itamar Kahn, and Randy L. Buckner. 'Parietal lobe contributions to episodic memory retrieval.' Trends in cognitive sciences 9, no. 9 (2005): 445-453.";
                break;

            // The assigned strings contain typographic quotation marks, so whatever displays them
            // has to handle characters outside plain ASCII.
            case "Parsorbitalis Right":
            case "Parsorbitalis Left":
                paper1 = "Levitin, D. J., & Menon, V. (2003). Musical structure is processed in “language” areas of the brain: a possible role for Brodmann Area 47 in temporal coherence. Neuroimage, 20(4), 2142-2152.";
                paper2 = "Rilling, J. K., Glasser, M. F., Preuss, T. M., Ma, X., Zhao, T., Hu, X., & Behrens, T. E. (2008). The evolution of the arcuate fasciculus revealed with comparative DTI. Nature neuroscience, 11(4), 426-428.";
                paper3 = "Hirshorn, E. A., & Thompson-Schill, S. L. (2006). Role of the Left inferior frontal gyrus in covert word retrieval: neural correlates of switching during verbal fluency. Neuropsychologia, 44(12), 2547-2557.";
                break;

            // paper1 is the same text as paper1 in the Parsopercularis group below. Selecting
            // either area leaves that field with identical content.
            case "Parstriangularis Right":
            case "Parstriangularis Left":
                paper1 = "Foundas, A. L., Eure, K. F., Luevano, L. F., & Weinberger, D. R. (1998). MRI asymmetries of Broca's area: the pars triangularis and pars opercularis. Brain and language, 64(3), 282-296.";
                paper2 = "Foundas, A. L., Leonard, C. M., & Heilman, K. M. (1995). Morphologic cerebral asymmetries and handedness: The pars triangularis and planum temporale. Archives of Neurology, 52(5), 501-508.";
                paper3 = "Naeser, M. A., Martin, P. I., Theoret, H., Kobayashi, M., Fregni, F., Nicholas, M., ... & Pascual-Leone, A. (2011). TMS suppression of right pars triangularis, but not pars opercularis, improves naming in aphasia. Brain and language, 119(3), 206-213.";
                break;

            // Shares its first citation with the Parstriangularis group, while paper2 and paper3
            // differ. Switching between the two areas therefore changes only two of the three
            // fields' contents.
            case "Parsopercularis Right":
            case "Parsopercularis Left":
                paper1 = "Foundas, A. L., Eure, K. F., Luevano, L. F., & Weinberger, D. R. (1998). MRI asymmetries of Broca's area: the pars triangularis and pars opercularis. Brain and language, 64(3), 282-296.";
                paper2 = "Tomaiuolo, F., MacDonald, J. D., Caramanos, Z., Posner, G., Chiavaras, M., Evans, A. C., & Petrides, M. (1999). Morphology, morphometry and probability mapping of the pars opercularis of the inferior frontal gyrus: an in vivo MRI analysis. European Journal of Neuroscience, 11(9), 3033-3046.";
                paper3 = "Molnar-Szakacs, I., Iacoboni, M., Koski, L., & Mazziotta, J. C. (2005). Functional segregation within pars opercularis of the inferior frontal gyrus: evidence from fMRI studies of imitation and action observation. Cerebral Cortex, 15(7), 986-994.";
                break;

            // paper2 repeats the Caudalmiddlefrontal group's second citation as a separate
            // literal.
            case "Rostralmiddlefrontal Right":
            case "Rostralmiddlefrontal Left":
                paper1 = "Burgess, P. W., Scott, S. K., & Frith, C. D. (2003). The role of the rostral frontal cortex (area 10) in prospective memory: a lateral versus medial dissociation. Neuropsychologia, 41(8), 906-918.";
                paper2 = "Amodio, D. M., & Frith, C. D. (2006). Meeting of minds: the medial frontal cortex and social cognition. Nature Reviews Neuroscience, 7(4), 268-277.";
                paper3 = "Öngür, D., & Price, J. L. (2000). The organization of networks within the orbital and medial prefrontal cortex of rats, monkeys and humans. Cerebral cortex, 10(3), 206-219.";
                break;

            // Both side labels land on this body, which overwrites all three citations before
            // leaving the switch.
            case "Precentral Right":
            case "Precentral Left":
                paper1 = "Graziano, M. S., Taylor, C. S., & Moore, T. (2002). Complex movements evoked by microstimulation of precentral cortex. Neuron, 34(5), 841-851.";
                paper2 = "Kwan, H. C., MacKay, W. A., Murphy, J. T., & Wong, Y. C. (1978). Spatial organization of precentral cortex in awake primates. II. Motor outputs. Journal of Neurophysiology, 41(5), 1120-1131.";
                paper3 = "Lefaucheur, J. P., Drouot, X., Keravel, Y., & Nguyen, J. P. (2001). Pain relief induced by repetitive transcranial magnetic stimulation of precentral cortex. Neuroreport, 12(13), 2963-2965.";
                break;

            // The last group in the switch. A label not found in any section, here or above, drops
            // out of the switch with the papers unchanged.
            case "Paracentral Right":
            case "Paracentral Left":
                paper1 = "Northoff, G., Walter, M., Schulte, R. F., Beck, J., Dydak, U., Henning, A., ... & Boesiger, P. (2007). GABA concentrations in the human anterior cingulate cortex predict negative BOLD responses in fMRI. Nature neuroscience, 10(12), 1515-1517.";
                paper2 = "Inui, A., Asakawa, A., Kasuga, M., Kamikawa, S., Uemoto, M., & Watanabe, T. (2002). Paracentral cortical atrophy in patients with eating disorders. The American journal of medicine, 112(8), 681-683.";
                paper3 = "Albus, K. (1975). A quantitative study of the projection area of the central and the paracentral visual field in area 17 of the cat. Experimental Brain Research, 24(2), 159-179.";
                break;
        }
    }
}
