using System;
using DorvoTec;

namespace ZenleTor
{
    /// <summary>
    /// Sizing model behind JALTELINBananaScreenModelParametersForm (its `calculate` field): the screen's
    /// overall inputs and, deck by deck, bed depths, basic capacity, the Q, M and K factors, adjusted
    /// capacity, deck area and length. Deck i is fed what passes deck i-1, so its percentages are
    /// restated against that feed.
    /// </summary>
    public class JALTELINCalculateScreen
    {
        private JALTELINHelperClass helper = new JALTELINHelperClass();
        private JALTELINScreenParameters source;
        private JALTELINScreenDeckParameters[] decks;
        private JALTELINScreenDeckCalcs[] calcs;

        public eScreenModel model;
        public int number_of_decks = 1;
        public int number_of_screens = 1;
        public double availability = 100;
        public double run_time = 24;
        public double nominal_dry_feed_rate;
        public double design_feedrate_mtph;
        public double bulk_density_tpm3;
        public double feed_moisture;
        public double travel_speed_ftpmin;
        public double preferred_width_ft;
        public double discharge_angle;
        public string material_shape;
        public bool wet_screening;

        /// <summary>
        /// Reads the overall values from the screen's parameters; decks and calcs hold one entry a deck.
        /// </summary>
        public JALTELINCalculateScreen(JALTELINScreenParameters p, JALTELINScreenDeckParameters[] decks_, JALTELINScreenDeckCalcs[] calcs_)
        {
            source = p;
            decks = decks_;
            calcs = calcs_;
            model = p.Model;
            number_of_decks = p.NumberOfDecks;
            number_of_screens = p.NumberOfScreens;
            availability = p.ScreenAvailability;
            run_time = p.ScreenRunTime;
            nominal_dry_feed_rate = helper.Parse(p.NominalFeedrate.MassFlow);
            design_feedrate_mtph = helper.Parse(p.DesignFeedrate.MassFlow);
            bulk_density_tpm3 = helper.Parse(p.DesignBulkDensity.Density);
            feed_moisture = helper.Parse(p.DesignFeedMoisture.Percentage);
            travel_speed_ftpmin = helper.Parse(p.DesignTravelSpeed.Speed);
            preferred_width_ft = helper.Parse(p.DesignWidth.Length);
            discharge_angle = helper.Parse(p.DesignDischargeAngle.Degree);
            material_shape = p.DesignMaterialShape;
            wet_screening = p.DesignWetScreening;
        }

        /// <summary>
        /// Recalculates the deck whose parameters are sdp into calcs_.
        /// </summary>
        public void UpdateCalculations(JALTELINScreenDeckCalcs calcs_, JALTELINScreenDeckParameters sdp)
        {
            int i = Array.IndexOf(decks, sdp);
            CalculateDeck(i < 0 ? 0 : i, calcs_, sdp);
        }

        /// <summary>
        /// Recalculates every deck, top deck first.
        /// </summary>
        public void CalculateScreen()
        {
            for (int i = 0; i < number_of_decks; i++)
            {
                CalculateDeck(i, calcs[i], decks[i]);
            }
        }

        private void CalculateDeck(int i, JALTELINScreenDeckCalcs c, JALTELINScreenDeckParameters d)
        {
            // Share of the whole feed that reaches this deck, in percent: all of it for the top deck,
            // what passed the deck above otherwise.
            double deck_feed_percent = i == 0 ? 100.0 : decks[i - 1].percent_passing_aperture;
            double deck_feed_mtph = design_feedrate_mtph * deck_feed_percent / 100.0;
            double reject_percent = deck_feed_percent - d.percent_passing_aperture;

            c.deck_oversize_flowrate_mtph = reject_percent / 100.0 * design_feedrate_mtph;
            c.percent_oversize = 100.0 * reject_percent / deck_feed_percent;
            c.frac_oversize = c.percent_oversize / 100.0;
            c.bed_depth_mm = CalculateBedDepth(c.deck_oversize_flowrate_mtph);
            c.feedside_bed_depth_mm = CalculateBedDepth(deck_feed_mtph);
            c.basic_capacity = CalculateBasicCapacity(d.deck_aperture_mm);
            c.q_bulk_density = 62.42 * bulk_density_tpm3 / 100.0;
            c.q_slot = CalculateQSlot(d.slot_ratio);
            c.q_shape = material_shape != null && material_shape.ToUpper() == "SLABBY" ? 0.9 : 1.0;
            c.q_open_area = d.percent_open_area > 0.8 ? d.percent_open_area / 50.0 : d.percent_open_area / 60.0;
            c.q_wet = wet_screening && d.deck_aperture_mm < 25 ? -0.016 * d.deck_aperture_mm + 1.4 : 1.0;
            c.q_moist = wet_screening || feed_moisture <= 3 ? 1.0 : feed_moisture > 6 ? 0.75 : 0.85;
            // q_banana is entered per deck, not calculated.
            c.q_combined = c.q_bulk_density * c.q_slot * c.q_shape * c.q_open_area * c.q_wet * c.q_moist * d.q_banana;
            c.m_factor = helper.LinearInterpolation(c.percent_oversize,
                new double[] { 0, 5, 10, 20, 46, 60, 70, 80, 87.5, 91.2, 101 },
                new double[] { 0.92, 0.93, 0.94, 0.968, 1.14, 1.3, 1.54, 2, 3, 4, 6.5 }, "linear");
            c.k_factor = helper.LinearInterpolation(100.0 * d.percent_passing_half_aperture / deck_feed_percent,
                new double[] { 10, 17, 20, 22.5, 101 }, new double[] { 0.5, 0.57, 0.6, 0.65, 2.2 }, "linear");
            c.adjusted_capacity = c.basic_capacity * c.m_factor * c.k_factor * c.q_combined;
            // t/h to short t/h over capacity in st/h/ft2, then ft2 to m2; a 95 % transmission
            // efficiency needs 1.2 times the area.
            c.area_m2 = deck_feed_mtph * 1.102 / c.adjusted_capacity * (d.efficiency95 ? 1.2 : 1.0) / 10.7639111056;
            c.length_ft = c.area_m2 * 10.7639 / preferred_width_ft;
        }

        /// <summary>
        /// Bed depth in mm of a flow in t/h on the screen width at the travel speed.
        /// </summary>
        private double CalculateBedDepth(double flowrate_mtph)
        {
            return flowrate_mtph * 1.102 * (2000 / (62.42 * bulk_density_tpm3)) / (5 * travel_speed_ftpmin * (preferred_width_ft - 0.5)) * 25.4;
        }

        /// <summary>
        /// Basic capacity in short t/h per ft2 of an aperture in mm.
        /// </summary>
        private double CalculateBasicCapacity(double Atd)
        {
            return -2.782687e-16 * Math.Pow(Atd, 8) + 5.873055e-14 * Math.Pow(Atd, 7) + 1.17677e-11 * Math.Pow(Atd, 6)
                - 1.724001e-09 * Math.Pow(Atd, 5) - 6.611568e-07 * Math.Pow(Atd, 4)
                + 0.0001498108 * Math.Pow(Atd, 3) - 0.01101087 * Math.Pow(Atd, 2) + 0.3976649 * Atd + 0.280478;
        }

        private double CalculateQSlot(double slot_ratio)
        {
            if (slot_ratio == 1) return 1.0;
            if (slot_ratio == 2) return 1.15;
            if (slot_ratio == 3) return 1.2;
            if (slot_ratio == 4) return 1.25;
            return 0.015625 * slot_ratio + 1.187;
        }

        /// <summary>
        /// Writes the overall values and the decks into p, keeping from the screen's own parameters
        /// what the form does not edit (feed stream, feed sizes, simulation switch).
        /// </summary>
        public void ApplyChanges(JALTELINScreenParameters p)
        {
            p.Model = model;
            p.NumberOfDecks = number_of_decks;
            p.NumberOfScreens = number_of_screens;
            p.ScreenAvailability = availability;
            p.ScreenRunTime = run_time;
            p.UseSimulationForDesign = source.UseSimulationForDesign;
            p.FeedMaterialType = source.FeedMaterialType;
            p.FeedF100 = source.FeedF100;
            p.FeedF80 = source.FeedF80;
            p.ps_input_stream = source.ps_input_stream;
            p.feed_dist = source.feed_dist;
            p.NominalFeedrate.MassFlow = nominal_dry_feed_rate.ToString();
            p.DesignFeedrate.MassFlow = design_feedrate_mtph.ToString();
            p.DesignBulkDensity.Density = bulk_density_tpm3.ToString();
            p.DesignFeedMoisture.Percentage = feed_moisture.ToString();
            p.DesignTravelSpeed.Speed = travel_speed_ftpmin.ToString();
            p.DesignWidth.Length = preferred_width_ft.ToString();
            p.DesignDischargeAngle.Degree = discharge_angle.ToString();
            p.DesignMaterialShape = material_shape;
            p.DesignWetScreening = wet_screening;
            for (int i = 0; i < number_of_decks; i++)
            {
                JALTELINScreenDeck sd = i == 0 ? p.ScreenDeck1 : i == 1 ? p.ScreenDeck2 : p.ScreenDeck3;
                JALTELINScreenDeckParameters d = decks[i];
                sd.DeckAperture.Length = d.deck_aperture_mm.ToString();
                sd.DeckPercentOpenArea.Percentage = d.percent_open_area.ToString();
                sd.DeckSlotRatio = d.slot_ratio;
                sd.DeckPanel = d.deck_panel;
                sd.DeckMaterialType = d.deck_material;
                sd.DeckTransmissionEfficiency = d.efficiency95;
                sd.DeckPartitionCurve = d.partition_curve.Clone() as PartitionCurve;
                sd.DeckPercentPassing.Percentage = d.percent_passing_aperture.ToString();
                sd.DeckPercentPassingHalf.Percentage = d.percent_passing_half_aperture.ToString();
                sd.DeckMoistureInOversize.Percentage = d.overflow_moisture.ToString();
                sd.DeckWashWaterRatio = d.wash_water_ratio;
                sd.DeckEfficiency.Percentage = d.deck_efficiency.ToString();
                sd.QBanana = d.q_banana;
                sd.DeckOversizePercentage.Percentage = calcs[i].percent_oversize.ToString();
                sd.DeckFeedEndBedDepth.Length = calcs[i].feedside_bed_depth_mm.ToString();
                sd.DeckDischargeEndBedDepth.Length = calcs[i].bed_depth_mm.ToString();
                sd.DeckBasicCapacity = calcs[i].basic_capacity;
                sd.DeckAdjustedCapacity = calcs[i].adjusted_capacity;
                sd.DeckSelectedArea.Area = calcs[i].area_m2.ToString();
            }
        }
    }
}
