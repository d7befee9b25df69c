/*
 * Sizes a bank of cyclones from a feed stream whose mass balance has already been computed.
 * CalculateCyclone reads the geometry strings from CycloneParameters. PreCalculation then works
 * out the feed and underflow slurry SG, the volume percent solids and the volumetric rates from
 * the connected streams. Depending on SpecifyPressure, the code either derives the unit count from
 * a given pressure drop or derives the pressure drop from a given unit count. It then computes D50
 * and a recommended apex. Results are kept in private fields shared by the methods, so the
 * properties mean something only after CalculateCyclone has run.
 */
using DorvoTec;
using System;
using System.Windows.Forms;

namespace ZenleTor
{
    public class JALTELINCycloneCalculations
    {
        private double cyclone_pressure_drop;
        /// <summary>
        /// Starts at 1. It is overwritten from NumberUnits, or by CalculateNumberUnits when
        /// pressure is specified, and it divides flows in the apex and pressure-drop formulas.
        /// </summary>
        private int number_of_cyclones = 1;
        private JALTELINHelperClass h = new JALTELINHelperClass();
        /// <summary>
        /// Passed to the helper to find the feed stream. PreCalculation may write a solids SG back
        /// into its FeedSpecificGravity, and a later run on this object then reuses that value.
        /// </summary>
        private JALTELINCrusherFeedParameters parameters = new JALTELINCrusherFeedParameters();
        private bool specify_pressure = true;
        private JALTELINCyclone cyclone;
        private double solids_SG;
        private double liquid_SG;
        private double feed_flowrate_solids_tph;
        private double feed_percent_solids_bymass;
        private double feed_rate_slurry;
        private double feed_rate_liquid;
        private double feed_slurry_SG;
        private double percent_solids_byvol;
        private double feed_rate_slurry_m3ph;

        private double uf_rate_slurry;
        private double uf_slurry_SG;

        private double alpha = 4;
        /// <summary>
        /// This default is replaced by CalculateTerminalDensity on every D50 calculation.
        /// </summary>
        private double terminal_percent_solids_byvol = 53;
        private double cyclone_orientation_factor = 0.75;
        private double cycloneD50;
        private double liquid_viscosity = 1;
        /// <summary>
        /// Defaults to 1 and is reset to 1 before each underflow calculation, so 1 is the fallback
        /// when the underflow SG is not positive.
        /// </summary>
        private double underflow_rate_slurry_m3ph = 1;
        private double recommended_apex_size;

        public int NumberOfCyclones
        {
            get
            {
                return number_of_cyclones;
            }
        }

        public double D50
        {
            get
            {
                return cycloneD50;
            }
        }

        public double Apex
        {
            get
            {
                return recommended_apex_size;
            }
        }

        public double PressureDrop
        {
            get
            {
                return cyclone_pressure_drop;
            }
        }

        public JALTELINCycloneCalculations()
        {
        }

        public JALTELINCycloneCalculations(JALTELINCyclone _cyclone)
        {
            // Every stream lookup uses this cyclone; the parameterless constructor leaves it
            // unset.
            cyclone = _cyclone;
        }

        public void CalculateCyclone(CycloneParameters cycloneParameters)
        {
            if (cycloneParameters is null)
            {
                return;
            }

            double res = 0;
            // A failed TryParse leaves the previous value of each geometry field (0 on a new
            // object), so blank inputs reuse the last run's numbers.
            if (Double.TryParse((cycloneParameters.Diameter.Length), out res))
            {
                diameter = res;
            }

            if (Double.TryParse((cycloneParameters.Vortex.Length), out res))
            {
                vortex = res;
            }

            if (Double.TryParse((cycloneParameters.Inlet.Length), out res))
            {
                inlet = res;
            }

            number_of_cyclones = cycloneParameters.NumberUnits;
            specify_pressure = cycloneParameters.SpecifyPressure;
            if (Double.TryParse((cycloneParameters.Spigot.Length), out res))
            {
                spigot = res;
            }

            if (Double.TryParse((cycloneParameters.ConeAngle.Degree), out res))
            {
                cone_angle = res;
            }

            // This must run first, because it fills the feed volume rate, solids SG and volume
            // percent used by the unit count, pressure drop and D50. It only reports problems, so
            // the calculation continues even when streams are missing.
            PreCalculation(cycloneParameters);
            if (specify_pressure)
            {
                // The pressure drop is set before D50 because CalculateD50 reads
                // cyclone_pressure_drop. n becomes 0 when CapacityFactor is not positive, and
                // Double.Parse throws on a blank pressure.
                number_of_cyclones = CalculateNumberUnits(cycloneParameters);
                cyclone_pressure_drop = Double.Parse(cycloneParameters.PressureDrop.Pressure);
                cycloneD50 = CalculateD50(cycloneParameters);
            }
            else
            {
                cyclone_pressure_drop = CalculatePressureDrop(cycloneParameters);
                cycloneD50 = CalculateD50(cycloneParameters);
            }

            // Underflow m3/h is turned into US gpm per cyclone (×1000, /3.78, /60, /n) and divided
            // by 37.11, then combined with the vortex size in a power law. For example, 40 m3/h
            // over 4 units gives about 44.1 gpm and a ratio of about 1.19 before the exponents.
            recommended_apex_size = Math.Pow(Math.Pow(underflow_rate_slurry_m3ph * 1000 / 3.78 / 60 / number_of_cyclones / 37.11, -0.8) / vortex, -0.378);
        }

        /// <summary>
        /// Converts a target cut size at a given percent passing into a corrected D50 using ratio =
        /// 0.51·(−ln(1−p))^(1/1.09). At 80% passing the ratio is about 0.789, so a target of 100
        /// gives about 126.7. The result is also written as a string into c.D50C. Blank fields
        /// return 0, non-numeric fields make Double.Parse throw, and 100% passing makes the ratio
        /// infinite and the result 0.
        /// </summary>
        public double CalculateD50C(CycloneParameters c)
        {

            if (c is null)
            {
                return 0;
            }

            if (c.D50Target.Length == "")
            {
                return 0;
            }

            if (c.Passing.Percentage == "")
            {
                return 0;
            }

            double res = 0;

            double D50 = Double.Parse(c.D50Target.Length);

            double percentPassing = Double.Parse(c.Passing.Percentage) / 100;

            double ratio = 1;

            ratio = 0.51 * Math.Pow(-Math.Log(1 - percentPassing), 1 / 1.09);

            res = D50 / ratio;

            c.D50C.Length = res.ToString();
            return res;
        }


        /// <summary>
        /// Cyclone geometry parsed from CycloneParameters; apex is set only by
        /// CalculateVolumetricFlow.
        /// </summary>
        private double apex;
        private double diameter;
        private double vortex;
        private double inlet;
        private double spigot;
        private double cone_angle;

        /// <summary>
        /// D50 is a product of empirical factors: diameter (5.27·D^0.66), vortex relative to 0.3·D,
        /// inlet relative to 0.05·D², cone angle (1 at exactly 20, otherwise 0.85), hindered
        /// settling, pressure drop and the solids–liquid SG difference. The method also writes the
        /// terminal density into c.TerminalDensity.
        /// </summary>
        private double CalculateD50(CycloneParameters c)
        {
            if (c is null)
            {
                return 0;
            }

            terminal_percent_solids_byvol = CalculateTerminalDensity();

            c.TerminalDensity.Percentage = terminal_percent_solids_byvol.ToString();

            double b = 5.27 * Math.Pow(diameter, 0.66);
            double x = Math.Pow(vortex / (0.3 * diameter), 0.6);

            double y = Math.Pow(inlet / (0.05 * Math.Pow(diameter, 2)), 0.15);

            double spigotFactor = 0.85;

            if (cone_angle == 20)
            {
                spigotFactor = 1;
            }
            else
            {
                spigotFactor = 0.85;
            }

            // Hindered-settling term. With terminal 61% and feed 20% by volume, the base is 0.672
            // and the factor is about 1.77. A feed at or above the terminal value gives a base of
            // 0 and an infinite factor.
            double alphaFactor = Math.Pow(Math.Max((terminal_percent_solids_byvol - percent_solids_byvol) / terminal_percent_solids_byvol, 0), -1.43);

            double presDrop = 1;
            if (cyclone_pressure_drop > 0)//just incase 0, avoid crash
            {
                // The factor falls as pressure rises; for example, P = 10 gives about 1.00.
                presDrop = 1.91 * Math.Pow(cyclone_pressure_drop, -0.281);

            }

            // Normalised to an SG difference of 1.65, so solids of SG 2.65 in water give a factor
            // of 1.
            double sg = Math.Pow(1.65 / (solids_SG - liquid_SG), 0.5);

            double cycloneOrientation = 1;

            double res = 0;
            res = b * x * y * presDrop * spigotFactor * alphaFactor * sg * cycloneOrientation;
            return res;
        }

        /// <summary>
        /// Returns 61 when both the Overflow and Underflow outlets are found, and 0 otherwise. The
        /// feed P80 is parsed and multiplied by 1000 when its unit is not micron; a non-numeric P80
        /// throws.
        /// </summary>
        private double CalculateTerminalDensity()
        {
            double terminalPercentSolids = 61;

            ProcessStream overflow = null;
            overflow = h.GetNamedOutletProcessStream(cyclone, "Overflow");
            if (overflow is null)
            {
                return 0;
            }

            ProcessStream underflow = null;
            underflow = h.GetNamedOutletProcessStream(cyclone, "Underflow");
            if (underflow is null)
            {
                return 0;
            }

            double p80 = 0;

            ProcessStream feed = h.GetInputStreamData(cyclone, parameters);
            p80 = Double.Parse(feed.MBStream.PSDOverall.P80.Length);
            if(feed.MBStream.PSDOverall.P80.Unit != "micron")
            {

                p80 = p80 * 1000;
            }

            return terminalPercentSolids;
        }

        /// <summary>
        /// Converts feed m3/h to US gpm, divides by the per-unit capacity CapacityFactor·√P and
        /// rounds up. For example, 100 m3/h is about 440.3 gpm; with CapacityFactor 20 at P = 9,
        /// each unit takes 60 gpm, giving 8 units. Returns 0 when the capacity is not positive.
        /// </summary>
        private int CalculateNumberUnits(CycloneParameters c)
        {
            int n = 0;
            double flow_rate_per_unit = 0;
            double feed_in_gpm = 0;
            double presDrop = 6;

            feed_in_gpm = feed_rate_slurry_m3ph * 1000 / 60 / 3.78541;
            presDrop = Double.Parse(c.PressureDrop.Pressure);
            flow_rate_per_unit = c.CapacityFactor * Math.Sqrt(presDrop);
            if (flow_rate_per_unit > 0)
            {
                n = (int)Math.Ceiling(feed_in_gpm / (flow_rate_per_unit));
            }


            return n;

        }

        /// <summary>
        /// Inverse of CalculateNumberUnits: P = (gpm per unit / CapacityFactor)². For example,
        /// 440.3 gpm over 8 units with factor 20 gives about 7.57. The method sets the field
        /// directly as well as returning it, and gives 0 when CapacityFactor is not positive.
        /// </summary>
        private double CalculatePressureDrop(CycloneParameters c)
        {
            double dp = 0;

            dp = feed_rate_slurry_m3ph * 1000 / 60 / 3.78541 / number_of_cyclones;
            if (c.CapacityFactor > 0)
            {
                cyclone_pressure_drop = Math.Pow(dp / (c.CapacityFactor), 2);
            }
            else
            {
                cyclone_pressure_drop = 0;
            }

            return cyclone_pressure_drop;
        }

        /// <summary>
        /// Computes a per-unit capacity in m3/h, the unit count needed for the feed, an apex of
        /// 0.15·diameter and an efficiency fraction clamped to 0..1. Both MaxPressureDrop and
        /// PressureDrop must parse, or Double.Parse throws.
        /// </summary>
        private double CalculateVolumetricFlow(CycloneParameters c)
        {
            if (c is null)
            {
                return 0;
            }

            number_of_cyclones = 1;

            double capacity = 0;
            capacity = 6 * Math.Pow(vortex, 0.73) * Math.Pow(inlet, 0.86) * Double.Parse(c.MaxPressureDrop.Pressure);

            capacity = (capacity) / 1000 * 60;

            double dp = Double.Parse(c.PressureDrop.Pressure);
            // The capacity used below is CapacityFactor·√dp in gpm, converted to m3/h by
            // ×3.78541/1000×60.
            capacity = c.CapacityFactor * Math.Sqrt(dp);

            capacity = capacity * 3.78541 / 1000 * 60;

            if (capacity > 0)
            {
                number_of_cyclones = (int)Math.Ceiling((decimal)(feed_rate_slurry_m3ph / capacity));
            }

            apex = (0.15 * diameter);
            double efficientPercent = 0;
            if (capacity > 0)
            {
                efficientPercent = ((193 * apex / capacity) - (271.6 / capacity)) - 1.61;
            }

            if (efficientPercent < 0)
            {
                efficientPercent = 0;
            }

            if (efficientPercent > 1)
            {
                efficientPercent = 1;
            }

            return efficientPercent;
        }

        /// <summary>
        /// Fills the shared feed and underflow fields from the helper's feed stream and Underflow
        /// outlet. Failures are shown in a message box rather than thrown, leaving the fields at
        /// their earlier values.
        /// </summary>
        private void PreCalculation(CycloneParameters cycloneParameters)
        {
            if (cycloneParameters is null)
            {
                return;
            }

            ProcessStream inputStream = h.GetInputStreamData(cyclone, parameters);
            ProcessStream underflowStream = null;
            underflowStream = h.GetNamedOutletProcessStream(cyclone, "Underflow");

            if (!(inputStream is null) && !(underflowStream is null))
            {
                solids_SG = parameters.FeedSpecificGravity;

                // A FeedSpecificGravity below 1 falls back to the stream's solid density, which is
                // stored back in parameters only when it is above 1.
                if (solids_SG < 1)
                {
                    double densitySolid = inputStream.MBStream.DensitySolid;
                    if (densitySolid > 1)
                    {
                        parameters.FeedSpecificGravity = densitySolid;
                    }

                    solids_SG = densitySolid;
                }

                liquid_SG = 1;

                // Needs both solid and liquid mass to be positive. For example, 30 solids and 70
                // liquid with SG 2.7 give a volume of 11.11 + 70 = 81.11, a slurry SG of 1.233 and
                // 13.7% solids by volume. feed_percent_solids_bymass is a 0–1 fraction, while
                // percent_solids_byvol runs from 0 to 100.
                if (inputStream.MBStream.StreamTotalMassSolid > 0 && inputStream.MBStream.StreamTotalMassLiquid > 0)
                {
                    feed_flowrate_solids_tph = inputStream.MBStream.StreamTotalMassSolid;
                    feed_percent_solids_bymass = (inputStream.MBStream.StreamTotalMassSolid /
                                                      (inputStream.MBStream.StreamTotalMassSolid + inputStream.MBStream.StreamTotalMassLiquid));
                    feed_rate_slurry = inputStream.MBStream.StreamTotalMassSolid + inputStream.MBStream.StreamTotalMassLiquid;
                    feed_rate_liquid = inputStream.MBStream.StreamTotalMassLiquid;
                    feed_slurry_SG = feed_rate_slurry /
                                        (inputStream.MBStream.StreamTotalMassSolid / solids_SG + inputStream.MBStream.StreamTotalMassLiquid / liquid_SG);
                    percent_solids_byvol = feed_flowrate_solids_tph / solids_SG /
                                            (feed_flowrate_solids_tph / solids_SG + feed_rate_liquid / liquid_SG) * 100;
                    feed_rate_slurry_m3ph = feed_rate_slurry / feed_slurry_SG;
                }
                else
                {
                    // Execution continues, so later steps use whatever feed values the fields
                    // already held.
                    MessageBox.Show("Feed stream values zero. Please run mass balance, and then try again.");
                }

                if (underflowStream.MBStream.StreamTotalMassSolid > 0 && underflowStream.MBStream.StreamTotalMassLiquid > 0)
                {
                    uf_rate_slurry = underflowStream.MBStream.StreamTotalMassSolid + underflowStream.MBStream.StreamTotalMassLiquid;

                    uf_slurry_SG = (underflowStream.MBStream.StreamTotalMassSolid + underflowStream.MBStream.StreamTotalMassLiquid) /
                               (underflowStream.MBStream.StreamTotalMassSolid / solids_SG + underflowStream.MBStream.StreamTotalMassLiquid / liquid_SG);
                    underflow_rate_slurry_m3ph = 1;

                    if (uf_slurry_SG > 0)
                    {
                        underflow_rate_slurry_m3ph = uf_rate_slurry / uf_slurry_SG;
                    }
                }
                else
                {
                    MessageBox.Show("Underflow stream values zero. Please change overflow % solids and re-run unit.", "Error", MessageBoxButtons.OK);
                    // Returns early, leaving underflow_rate_slurry_m3ph at its previous value.
                    return;
                }
            }
            else
            {
                MessageBox.Show("Error in connecting streams to cyclone.", "Error", MessageBoxButtons.OK);
            }
        }
    }
}
