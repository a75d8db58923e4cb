/*
 * Fills a shell feature container by fetching feature objects from FeatureTable.FeatureLookup, one
 * integer key at a time, and passing each result to the container's AddFeature. RegisterFeatures
 * is the public entry point and only forwards to AddFeatures, which runs the whole sequence of
 * lookups in a fixed order. The class keeps no state of its own; everything goes into the
 * container passed in, so calling RegisterFeatures twice on the same container repeats every
 * AddFeature call.
 */
using Devart.Shell;

namespace FeatureRegistration
{
    /// <summary>
    /// Declared without an access modifier, so the class is internal to its assembly; it has no
    /// fields, and both of its methods are static.
    /// </summary>
    class FeatureRegistrar
    {
        /// <summary>
        /// NoInlining tells the JIT compiler to keep this method as a separate call with its own
        /// stack frame rather than merging it into its caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void RegisterFeatures(Devart.Shell.IFeaturesContainer c)
        {
            // The container reference is passed through unchanged and is not checked here, so a
            // null container only surfaces as an exception at the first AddFeature call.
            AddFeatures(c);
        }

        /// <summary>
        /// Private by default and reachable only through RegisterFeatures. Each statement does one
        /// lookup and then one add, so features reach AddFeature in exactly the listed order. An
        /// exception from any lookup or add stops all later ones, and the features already added
        /// stay in the container.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void AddFeatures(Devart.Shell.IFeaturesContainer c)
        {
            // Keys are plain integers resolved inside FeatureLookup. The list is not sorted, so
            // moving a line changes the order in which AddFeature receives that feature.
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(18466));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(18500));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(18526));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(18564));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(18590));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(18624));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(18658));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(18686));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(3076));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(19150));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(19174));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(19198));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(19230));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(19284));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(19328));
            // Key 11334 is requested here and again further down, so AddFeature is called twice
            // with whatever GetFeature returns for it. How the container handles a repeat depends
            // on its own implementation.
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(11334));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(12584));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(19348));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(2548));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(19400));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(19454));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(19478));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(19518));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(19570));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(19614));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(19662));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(19690));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(19738));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(19780));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(19838));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(4720));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(19890));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(19924));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(19968));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(20018));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(20054));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(2484));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(2760));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(20074));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(20116));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(20148));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(20190));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(20218));
            // This is the second request for key 11334. Removing either this line or the earlier
            // one changes how many times the container is offered that feature.
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(11334));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(20292));
            // Key 20246 comes after 20292, one of several places where neighbouring keys are not
            // in ascending order.
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(20246));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(20380));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(20410));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(4002));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(20442));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(404));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(20514));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(1688));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(20540));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(5208));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(20662));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(20696));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(5434));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(12216));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(208));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(4762));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(20784));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(20834));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(20904));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(3408));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(276));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(20986));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(21022));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(21046));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(3840));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(21086));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(7660));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(1848));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(140));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(8796));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(21122));
            // Key 12310 appears again near the end of the list, so it is also offered to the
            // container twice.
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(12310));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(12356));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(21176));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(12264));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(21244));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(21280));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(21304));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(6320));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(21346));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(9720));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(11182));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(21478));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(11278));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(350));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(21512));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(2828));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(21554));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(21606));
            // Keys 21388 and 21422 follow 21606 even though they are smaller, another place where
            // the list order differs from key order.
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(21388));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(21422));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(9208));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(21656));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(21702));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(21792));
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(1996));
            // This repeats key 12310 from earlier in the list.
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(12310));
            // This is the last addition. After it returns, AddFeatures and then RegisterFeatures
            // return, and the container holds whatever the preceding AddFeature calls put there.
            c.AddFeature(FeatureTable.FeatureLookup.GetFeature(13368));
        }
    }
}
