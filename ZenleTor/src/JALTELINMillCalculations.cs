/*
 * Sizes a grinding mill from its parameters and feed data. Effective diameter and length come from
 * liner-height tables, and those feed the shell volume, charge weight and load-power formulas.
 * Process power comes from feed rate, work index and feed and product sizes. MillPower searches
 * for the mill length at which load power equals process power, and keeps the final powers and
 * diameter in fields that the Get methods return after rerunning it. Values pass between methods
 * as strings inside unit objects and are parsed back with TryParse. A failed parse usually leaves
 * a zero or a default in place.
 */
using System;
using System.Linq;
using DorvoTec;

namespace ZenleTor
{
    public class JALTELINMillCalculations
    {
        private JALTELINMillBase mill;
        /// <summary>
        /// Load and process power from the most recent MillPower run, kept as strings; both stay
        /// "0.0" until MillPower has run.
        /// </summary>
        private string loadpower = "0.0";
        private string bpower = "0.0";
        /// <summary>
        /// Mill diameter in metres from the most recent MillPower run, after the lower clamp; it is
        /// 1.0 until then.
        /// </summary>
        private double diameter = 1.0f;

        public JALTELINMillCalculations(JALTELINMillBase _mill)
        {
            // Every calculation reads its inputs through this mill and writes some results back to
            // it, so it must be set before any method is called.
            mill = _mill;
        }
    
        ///CALCULATIONS
        public DorvoTec.VolumeAndUnit TotalVolume(eMillType type, double diameter, double length, double angle, eMillLinerType linerType, eMillLinerProfile linerProfile, eMillLinerCondition linerCondition)
        {
            // Returns an empty VolumeAndUnit unless effective diameter, effective length and
            // trunnion length all parse. The body is a cylinder of effective diameter r and length
            // h: r = 4 and h = 6 give π·4·6 ≈ 75.4. The end volume depends on tan of the angle in
            // degrees, so angle 0 adds nothing.
            VolumeAndUnit Total = new VolumeAndUnit();
            // Use straight cylinder, with dish ends for now. (angle = 0.0f) 
            LengthAndUnit ed = EffectiveDiameter(type, diameter, linerType, linerProfile, linerCondition);
            LengthAndUnit el = EffectiveLength(type, diameter, length, linerType, linerProfile, linerCondition);

            double r = 0.0f;
            double h = 0.0f;
            double trunnlength = 0.0f;

            bool diameterParsed = Double.TryParse(ed.Length, out r);
            bool lengthParsed = Double.TryParse(el.Length, out h);
            bool trunnionParsed = Double.TryParse(mill.MillParameters.MillTrunnion.Length, out trunnlength);

            if (diameterParsed && lengthParsed && trunnionParsed)
            {
                //Trunnion
                //  The volume of the trunnions will only be accounted for in the ball charge volume            
                //Body
                double bodyVolume = Math.Pow((r / 2), 2) * Math.PI * h;
                // The end term grows with r² + r·t + t², with t as the trunnion length, and scales
                // with (r − t); a trunnion equal to r removes it.
                double dishVolume = (2*(Math.Pow(r,2)+r*trunnlength+Math.Pow(trunnlength,2)))
                    * (r - trunnlength) / 2 * Math.Tan((Math.PI *angle/180.0f)) * 0.2618;
                double volume = bodyVolume + dishVolume;
                Total.Volume = volume.ToString();
            }
            return Total;
        }

         /// <summary>
         /// Weight is the ball charge plus the pulp in the remaining charge plus a liner term.
         /// Everything rests on the volume from TotalVolume and the mill's charge and density
         /// strings. If any of the four parses fails, the method returns a mass of "0".
         /// </summary>
         public DorvoTec.MassAndUnit TotalWeight(eMillType type, double diameter, double length, double solidsContent, double angle, eMillLinerType linerType, eMillLinerProfile linerProfile, eMillLinerCondition linerCondition)
        {
            MassAndUnit Total = new MassAndUnit(0.0f, "kg");
            double bP = 0.0f;
            double bT = 0.0f;
            double bV = 0.0f;
            double bD = 0.0f;
            double Totalweight = 0.0f;

            VolumeAndUnit steelVolume = TotalVolume(type, diameter, length, angle, linerType, linerProfile, linerCondition);

            bool ballChargeParsed = Double.TryParse(mill.MillParameters.BallCharge.Percentage, out bP);
            bool totalChargeParsed = Double.TryParse(mill.MillParameters.TotalCharge.Percentage, out bT);
            bool volumeParsed = Double.TryParse(steelVolume.Volume, out bV);
            bool densityParsed = Double.TryParse(mill.MillParameters.BallBulkDensity.Density, out bD);

            //Calculate 
            if (ballChargeParsed && totalChargeParsed && volumeParsed && densityParsed)
            {
                bP = bP / 100;
                bT = bT / 100;
                // The ball fraction is capped at 15% of volume: 20% becomes 0.15, so with volume
                // 100 and density 4.65 the ball weight is 0.15·100·4.65 = 69.75.
                if (bP > 0.15)
                {
                    bP = 0.15;
                }
                double ballW = bP *  bV * bD;

                double pulpD = 0;
                // Pulp density is 0.66 × feed bulk density × solidsContent. The pulp volume is the
                // total charge less the capped ball charge, so a ball charge above the total gives
                // a negative pulp weight.
                pulpD = 0.66*mill.FeedParameters.FeedBulkDensity *  solidsContent;
                double pulpW = (bT - bP)* bV * pulpD;
                // ballW / bD cancels back to bP·bV, so the liner term is 0.4 × ball volume × pulp
                // density.
                double linerW = 0.4 * ballW / bD * pulpD;
                Totalweight = ballW + pulpW + linerW;

            }

            Total.Mass = Totalweight.ToString();
            return Total;
        }

        /// <summary>
        /// Subtracts a liner height, counted in units of 0.3048 m, from the given diameter. The
        /// height depends on mill type and liner condition, and for ball mills also on whether the
        /// diameter is below 6.7056. Any other type or condition keeps the height at 1.0. Example:
        /// ball mill, new liner, diameter 5 gives 5 − 0.3048·0.5 = 4.8476.
        /// </summary>
        public virtual LengthAndUnit EffectiveDiameter(eMillType type, double diameter, eMillLinerType linerType, eMillLinerProfile linerProfile, eMillLinerCondition linerCondition)
        {
            LengthAndUnit Effective = new LengthAndUnit();
            double Linerheight = 1.0f;

            if (type == eMillType.MILL_BALL)
            {
                if (linerCondition == eMillLinerCondition.MILL_LINER_NEW)
                {
                    if (diameter < 6.7056000)
                        Linerheight = 0.5f;
                    else
                        Linerheight = 0.65;
                }
                else if (linerCondition == eMillLinerCondition.MILL_LINER_MEDIUM)
                {
                    if (diameter < 6.7056000)
                        Linerheight = 0.4;
                    else
                        Linerheight = 0.55;
                }
                else if (linerCondition == eMillLinerCondition.MILL_LINER_OLD)
                {
                    if (diameter < 6.7056000)
                        Linerheight = 0.3;
                    else
                        Linerheight = 0.45;
                }
            }
            else if (type == eMillType.MILL_SAG)
            {
                // For SAG mills the liner height depends only on condition, not on diameter.
                if (linerCondition == eMillLinerCondition.MILL_LINER_NEW)
                {
                        Linerheight = 0.5f;
                }
                if (linerCondition == eMillLinerCondition.MILL_LINER_MEDIUM)
                {
                        Linerheight = 0.4;
                }
                if (linerCondition == eMillLinerCondition.MILL_LINER_OLD)
                {
                        Linerheight = 0.3;
                }
            }
            //Diameter is in Meters
            Effective.Length = (diameter - 0.3048*Linerheight).ToString();  
            return Effective;
        }

        /// <summary>
        /// Same scheme as EffectiveDiameter, applied to length. Ball mills use 0.5, 0.4 or 0.3 by
        /// condition. SAG mills step up at diameters 9.6012 and 11.1252. Example: SAG, medium
        /// liner, diameter 10 gives 1.9, so length 8 becomes 8 − 0.3048·1.9 = 7.42088. Unmatched
        /// cases subtract 0.3048.
        /// </summary>
        public virtual LengthAndUnit EffectiveLength(eMillType type, double diameter, double length, eMillLinerType linerType, eMillLinerProfile linerProfile, eMillLinerCondition linerCondition)
        {
            LengthAndUnit Effective = new LengthAndUnit();
            double EndLinerLength = 1.0f;

            if (type == eMillType.MILL_BALL)
            {
                if (linerCondition == eMillLinerCondition.MILL_LINER_NEW)
                {
                    EndLinerLength = 0.5f;
                }
                if (linerCondition == eMillLinerCondition.MILL_LINER_MEDIUM)
                {
                    EndLinerLength = 0.4;
                }
                if (linerCondition == eMillLinerCondition.MILL_LINER_OLD)
                {
                    EndLinerLength = 0.3;
                }
            }
            else if (type == eMillType.MILL_SAG)
            {
                if (linerCondition == eMillLinerCondition.MILL_LINER_NEW)
                {
                    if (diameter < 9.6012)
                        EndLinerLength = 1.5f;
                    else if (diameter < 11.1252)
                        EndLinerLength = 2.0f;
                    else
                        EndLinerLength = 2.5f;
                }
                else if (linerCondition == eMillLinerCondition.MILL_LINER_MEDIUM)
                {
                    if (diameter < 9.6012)
                        EndLinerLength = 1.4;
                    else if (diameter < 11.1252)
                        EndLinerLength = 1.9;
                    else
                        EndLinerLength = 2.4;
                }
                else if (linerCondition == eMillLinerCondition.MILL_LINER_OLD)
                {
                    if (diameter < 9.6012)
                        EndLinerLength = 1.3;
                    else if (diameter < 11.1252)
                        EndLinerLength = 1.8;
                    else
                        EndLinerLength = 2.3;
                }
            }
            //Length is in Meters
            Effective.Length = (length - 0.3048 * EndLinerLength).ToString();
            return Effective;
        }

        /// <summary>
        /// Calls GetInputStreamData for the mill's feed first, then returns the feed's Bond ball
        /// work index as a string.
        /// </summary>
        public WorkIndexAndUnit BondIndex()
        {
            WorkIndexAndUnit Bond = new WorkIndexAndUnit();
            JALTELINHelperClass helper = new JALTELINHelperClass();
            ProcessStream cStream = helper.GetInputStreamData(mill, mill.FeedParameters);
            Bond.WorkIndex = mill.FeedParameters.FeedWorkIndexBondBall.ToString();
            return Bond;
        }

        /// <summary>
        /// Same pattern as BondIndex, returning feed specific gravity; LoadPower parses this string
        /// to choose its ball-mill coefficient.
        /// </summary>
        public DensityAndUnit OreDensity()
        {
            DensityAndUnit Density = new DensityAndUnit();
            JALTELINHelperClass helper = new JALTELINHelperClass();
            ProcessStream cStream = helper.GetInputStreamData(mill, mill.FeedParameters);
            Density.Density = mill.FeedParameters.FeedSpecificGravity.ToString();
            return Density;
        }

        /// <summary>
        /// Builds the feed distribution from the input stream and passes it, with its cumulative
        /// passing and size arrays, to GetFValues. After that it reads FeedF80 from the feed
        /// parameters. The 86-element arrays are replaced by the out arguments of GetFeedPsd.
        /// </summary>
        public double F80()
        {
            JALTELINHelperClass helper = new JALTELINHelperClass();
            double[] tCumWtPassing = new double[86];
            double[] tSize = new double[86];
            ProcessStream cStream = helper.GetInputStreamData(mill, mill.FeedParameters);
            Distribution dist = helper.FeedDistribution(cStream);     //Get the Feed Distribution
            helper.GetFeedPsd(dist, out tCumWtPassing, out tSize);
            double Scalar = 1.0f;
            helper.GetFValues(dist, mill.FeedParameters, tCumWtPassing, tSize);
            // Feed sizes in millimetres are scaled by 1000, so 12.5 is returned as 12500; any
            // other unit is returned unscaled.
            if (dist.PsdUnitXClass == "mm")
            {
                Scalar = 1000.0f;
            }
            return mill.FeedParameters.FeedF80 * Scalar;
        }

        /// <summary>
        /// Maps the feed material type to a density factor for the SAG load-power formula. The
        /// match is exact and case-sensitive, so "Iron Ore" or null falls to the default of 90.
        /// </summary>
        private double MaterialDensityFactor()
        {
            double MDensity = 85.0f;
            JALTELINHelperClass helper = new JALTELINHelperClass();
            ProcessStream cStream = helper.GetInputStreamData(mill, mill.FeedParameters);
            string ComboList = mill.FeedParameters.FeedMaterialType; 
            if (ComboList == "COPPER ORE")
            {
                MDensity = 85.0f;
            }
            else if (ComboList == "IRON ORE")
            {
                MDensity = 130.0f;
            }
            else if (ComboList == "GOLD ORE")
            {
                MDensity = 85.0f;
            }
            else if (ComboList == "LEAD-ZINC ORE")
            {
                MDensity = 100.0f;
            }
            else if (ComboList == "BAUXITE")
            {
                MDensity = 65.0f;
            }
            else if (ComboList == "PLATINUM ORE")
            {
                MDensity = 115.0f;
            }
            else
            {
                MDensity = 90.0f;
            }
            return MDensity;
        }

        /// <summary>
        /// Recirculating load is recycle mass flow over feed mass flow, in percent: 250 over 100
        /// gives 250. It is written to the mill's parameters as well as returned. A failed parse or
        /// a feed flow of zero or less stores 0.
        /// </summary>
        public double CalculateRecirculatingLoad()
        {
            double rload = 0.0f;

            double rflow = 0.0f;
            double flow = 0.0f;
            bool conv1 = Double.TryParse(this.RecycleFlowRate().MassFlow, out rflow);
            bool conv3 = Double.TryParse(this.FeedFlowRate().MassFlow, out flow);

            if (conv1 && conv3)
            {
                if (flow > 0.0f)
                {
                    rload = ((rflow) / flow) * 100;
                }                
            }
            mill.MillParameters.RecirculatingLoad.Percentage = rload.ToString();
            return rload;
        }

        public void CalculateCapacity()
        {
            // This is the fraction of a day the mill runs: availability 90 and run time 24 give
            // 0.9.
            double tonnage_per_hour = (mill.Availability / 100.0) * mill.RunTime / 24.0;

            double flow = 0.0f;
            if (Double.TryParse(this.FeedFlowRate().MassFlow, out flow))
            {
                mill.MillParameters.nominal_dry_feed_rate = flow;
            }
            else
            {
                mill.MillParameters.nominal_dry_feed_rate = 0.0f;
            }
            // Nominal feed divided by the running fraction, then shared across NumberOf mills.
            // Feed 100 with a fraction of 0.9 and two mills gives 55.6. This is double division,
            // so a zero count yields infinity rather than an exception.
            mill.MillParameters.design_capacity_mtph = (mill.MillParameters.nominal_dry_feed_rate / tonnage_per_hour) / mill.NumberOf;
        }

        /// <summary>
        /// Estimates load power in kW from effective diameter and length, converted to feet, and
        /// from the charge fractions and speed. It also uses the ore density from OreDensity and,
        /// for SAG mills, the material factor. A failed diameter or length parse leaves that
        /// dimension at 0, which makes the load 0.
        /// </summary>
        public DorvoTec.PowerAndUnit LoadPower(double diameter, double length, eMillType type, double charge, double ballsCharge, double speed, eForged forged, eMillGearing gearing, eMillLinerType linerType, eMillLinerProfile linerProfile, eMillLinerCondition linerCondition)
        {
            PowerAndUnit Load = new PowerAndUnit();
            // Use straight cylinder, with dish ends for now. (angle = 0.0f) 
            LengthAndUnit ed = EffectiveDiameter(type, diameter, linerType, linerProfile, linerCondition);
            LengthAndUnit el = EffectiveLength(type, diameter, length, linerType, linerProfile, linerCondition);

            double d = 0.0f;
            double l = 0.0f;
            double ed1 = 0.0f;
            double l1 = 0.0f;

            //Diameter is in Meters
            bool diameterParsed = Double.TryParse(ed.Length, out d);
            if (diameterParsed)
                ed1 = d / 0.3048;

            //Length is in Meters
            bool lengthParsed = Double.TryParse(el.Length, out l);
            if (lengthParsed)
                l1 = l / 0.3048;

            double load = 0.0f;
            bool densityParsed = false;
            double oreDensity = 0.0f;
            densityParsed = Double.TryParse(this.OreDensity().Density, out oreDensity);
            double lf1 = 0.0f;
            lf1 = oreDensity;
            double OreDensity = lf1;


            if (type == eMillType.MILL_BALL)  //Ball
            {
                if (densityParsed)
                {
                    // The ball-mill base power uses 168 for ore specific gravity below 3.05 and
                    // 185 otherwise. It grows as (diameter/16)^2.5 and linearly with length. If
                    // the density does not parse, ball load stays 0.
                    if (OreDensity < 3.05)
                        load = 168 * Math.Pow((ed1 / 16), 2.5f) * l1;
                    else
                        load = 185 * Math.Pow((ed1 / 16), 2.5f) * l1;

                    double JigTest_factor = 1.000f;
                    // Quadratic charge factor: at charge 0.38 it is −4.4588·0.1444 + 4.0399·0.38 +
                    // 0.0595 ≈ 0.951.
                    JigTest_factor = -4.4588 * charge * charge + 4.0399 * charge + 0.0595;
                    load = load * JigTest_factor / 0.925 * speed / 0.73; //Percent of Critical Speed

                }
            }
            else if (type == eMillType.MILL_SAG)  //SAG
            {
                // SAG base power grows as (diameter/27.5)^2.8359, linearly with length, and is
                // scaled by 132.5/135.
                load = 390 * Math.Pow((ed1 / 27.5f), 2.8359) * l1 * 132.5f / 135;
                double BallCharge = ballsCharge;       //This is the ball charge within the SAG mill
                double Factor1 = 1.000f;
                double MDensity = MaterialDensityFactor();

                //Check if BallCharge is less than (charge - 0.06)
                //(Denominator in equation will be zero, unless checked.)
                //Then there is no Pebble/Material charge in the mill
                if (BallCharge < (charge - 0.06))
                {
                    // This branch holds while the ball charge is more than 0.06 below the total
                    // charge. It takes a charge-weighted mean of the forged enum's numeric value
                    // and the material factor, then divides by 132.5.
                    double denom = (BallCharge / charge * ((double)forged) + (charge - BallCharge) / charge * MDensity) ;
                    load = load * denom / 132.5f;
                }
                else
                {
                    // A ball charge above the total charge zeroes the load. Otherwise one of the
                    // three bands matches, because reaching this else branch means BallCharge ≥
                    // charge − 0.06.
                    if (BallCharge > charge)
                    {
                        Factor1 = 0.000f;
                    }
                    else if (((BallCharge >= charge - 0.04)))
                    {
                        Factor1 = MDensity * Math.Pow(BallCharge / charge * ((double)forged) + ((charge - BallCharge) / 0.1 * MDensity), 0.86);
                    }
                    else if (((BallCharge >= charge - 0.05)))
                    {
                        Factor1 = MDensity * Math.Pow(BallCharge / charge * ((double)forged) + ((charge - BallCharge) / 0.1 * MDensity), 0.87);
                    }
                    else if (((BallCharge >= charge - 0.06)))
                    {
                        Factor1 = MDensity * Math.Pow(BallCharge / charge * ((double)forged) + ((charge - BallCharge) / 0.1 * MDensity), 0.89);
                    }

                    // With charge 0 and ball charge 0, the first band is reached and 0/0 makes
                    // Factor1 NaN; this reset replaces it with 1.
                    if (charge == 0.0f)
                        Factor1 = 1.000f;

                    load = (load * Factor1) / 132.5f;
                }
            }

           double JigFactor = 1.00f;
           // This speed and charge scaling, and the kW conversion that divides horsepower by
           // 1.341, apply to both mill types. A ball-mill result therefore carries the speed and
           // charge factors from both steps.
           JigFactor = -4.4588 * charge * charge + 4.0399 * charge + 0.0595;

            //  Factor both for % Critical speed, and % total charge (assumes 75% charge)
            load = load * speed / 0.73 * JigFactor / 0.77;//Mill Speed Factors in the LoadPower calc. 0.73=Standard %speed

            //Convert to kW
            load /= 1.341;
            Load.Power = load.ToString();
            Load.Unit = "kW";
            return Load;
        }

        /// <summary>
        /// Returns 1 whatever the arguments.
        /// </summary>
        private double FactorBallMill(eForged forged, eMillGearing gearing, eMillLinerType linerType, eMillLinerProfile linerProfile, eMillLinerCondition linerCondition)
        {
            return 1.000f;
        }

        /// <summary>
        /// Returns 1 whatever the arguments.
        /// </summary>
        private double FactorSAGMill(eForged forged, eMillGearing gearing, eMillLinerType linerType, eMillLinerProfile linerProfile, eMillLinerCondition linerCondition)
        {
            return 1.000f;
        }

        /// <summary>
        /// Finds the mill length in metres at which load power equals process power, rounded up to
        /// the next 0.5 m. Along the way it stores the clamped diameter, the final load power and
        /// the final process power in fields. Percent inputs are divided by 100. Values that fail
        /// to parse keep the defaults below.
        /// </summary>
        public double MillPower(MillParameters m)
        {
            double feed = 0.0f;
            double f80 = 0.0f;
            double t_f80 = 0.0f;
            double bond = 0.0f;

            double length = 1.0;
            double charge = 0.38;           //Total charge - 38%
            double ballsCharge = 0.38;      //Balls Charge - 38%
            double speed = 0.73;            //73%
            double adjustment = 0.0f;
            double vdouble = 0.0f;
            vdouble = 0.0f;

            // BondP80 is the product size passed to ProcessPower as p80; F80() supplies the feed
            // size.
            string bondIndex = m.BondP80.Length;

            adjustment = m.PowerAdjustment;
            bool p80Parsed = Double.TryParse(bondIndex, out vdouble);
            if (p80Parsed)
            {
                f80 = vdouble;
            }

            t_f80 = F80();                    //Feed 80% Passing
            // Feed rate here is the design capacity: nominal feed divided by availability and the
            // run-time fraction.
            feed = GetDesignCapacity(mill.Availability, mill.RunTime);

            bool bondParsed = Double.TryParse(BondIndex().WorkIndex, out vdouble);
            if (bondParsed)
            {
                bond = vdouble;
            }

            bool diameterParsed = Double.TryParse(m.MillDiameter.Length, out vdouble);
            if (diameterParsed)
            {
                // Diameter and length are read as feet and converted to metres. Diameters below
                // 0.75 m, or NaN, become 1.0, and lengths below 0.1 m become 0.1.
                diameter = vdouble * 0.3048;
                if (Double.IsNaN(diameter) || diameter < 0.75)
                    diameter = 1.0f;                 //Bad Number, default to 1.0 
            }
            bool lengthParsed = Double.TryParse(m.MillLength.Length, out vdouble);
            if (lengthParsed)
            {
                length = vdouble * 0.3048;
                if (Double.IsNaN(length) || length < 0.1)
                    length = 0.1;
            }
            bool trunnionParsed = Double.TryParse(m.MillTrunnion.Length, out vdouble);

            bool totalChargeParsed = Double.TryParse(m.TotalCharge.Percentage, out vdouble);
            if (totalChargeParsed)
                charge = vdouble / 100.0f;

            bool ballChargeParsed = Double.TryParse(m.BallCharge.Percentage, out vdouble);
            if (ballChargeParsed)
                ballsCharge = vdouble / 100.0f;

            bool speedParsed = Double.TryParse(m.CriticalSpeed.Percentage, out vdouble);
            if (speedParsed)
                speed = vdouble / 100.0f;

            eMillType mtype = eMillType.MILL_BALL;
            // Mill type is chosen from the runtime type name: a name containing "ball" or "Ball"
            // means ball mill, and any other name means SAG.
            if (mill.GetType().ToString().Contains("ball") || mill.GetType().ToString().Contains("Ball"))
            {
                mtype = eMillType.MILL_BALL;
            }
            else
            {
                mtype = eMillType.MILL_SAG;
            }
            //Calculate balance of power without load
            double bPower = 0.0f;
            // Powers inside the search come from the calculations object returned by
            // mill.MillCalculations(), which also supplies any overrides of the effective-size
            // methods.
            bpower = mill.MillCalculations().ProcessPower(feed, bond, t_f80, f80, mtype, diameter, adjustment).Power;
            if (Double.TryParse(bpower, out vdouble))
            {
                bPower = vdouble;
            }

            eMillLinerType linerType = m.LinerType;
            eMillLinerProfile linerProfile = m.LinerProfile;
            eMillLinerCondition linerCondition = m.LinerCondition;
            eMillGearing gearing = m.Gearing;
            eForged forged = m.Forged;
            double lEstimate = 0.0f;

            loadpower = mill.MillCalculations().LoadPower(diameter, length, mtype, charge, ballsCharge, speed, forged, gearing, linerType, linerProfile, linerCondition).Power;
            if (Double.TryParse(loadpower.ToString(), out vdouble))
            {
                lEstimate = vdouble;
            }

            //Solver using Simplified Newton Raphson Method
            double vEst;                            //Previous length estimate
            double vf = 0.0f;                       //Previous error in power
            double f = 0.0f;                        //Error difference in power
            double lNext = 0.0f;                    //Next length estimate
            double CLOSURE = 0.001;                 //CLOSURE FACTOR in kW

            vEst = 0.0f;
            double lInitial = 0.0f;

            //Initial guess length, minimum of 2m
            lInitial = length;
            // The search starts at the clamped length, raised to at least 2 m.
            if (lInitial <= 2)
                lInitial = 2;
            double lSolution = 0.0f;
            lSolution = lInitial;
            // Secant search over at most 40 passes. ProcessPower gets the same arguments on every
            // pass, so only the load power moves with the length estimate. Passes 0 and 1 both
            // evaluate lInitial. Pass 1 then stores that point and moves to 0.95 × lInitial, and
            // secant steps start on pass 2.
            for (int iy = 0; iy < 40; iy++)
            {
                // length always holds the last estimate that was evaluated; a step lNext computed on
                // the final pass is not applied before the rounding below.
                length = lSolution;

                bpower = mill.MillCalculations().ProcessPower(feed, bond, t_f80, f80, mtype, diameter, adjustment).Power;
                loadpower = mill.MillCalculations().LoadPower(diameter, length, mtype, charge, ballsCharge, speed, forged, gearing, linerType, linerProfile, linerCondition).Power;

                if (Double.TryParse(bpower, out vdouble))
                {
                    bPower = vdouble;
                }
                if (Double.TryParse(loadpower, out vdouble))
                {
                    lEstimate = vdouble;
                }

                // The error is process power minus load power, and the search stops once it is
                // below 0.001 kW.
                f = bPower - lEstimate;                 //     7-12

                double value = Math.Abs(f);
                if ((value) < CLOSURE)
                    break;
                if (iy == 1)
                {
                    vEst = lSolution;                   //   7-13
                    vf = f;                             //     7-14
                    lSolution = lInitial * 0.95;        //     7-15
                }

                if (iy > 1)
                {
                    // When two passes give the same error, the secant divisor would be zero. If
                    // the two estimates also coincide, the search restarts at 0.95 × lInitial;
                    // otherwise it takes a damped step with divisor 1.1.
                    if (f - vf == 0.0f)
                    {
                        if (Math.Abs(lSolution - vEst) < CLOSURE)
                        {
                            if (Math.Abs(f) < CLOSURE)
                                break;
                            lNext = lInitial * 0.95;            //   7-15
                        }
                        else
                        {
                            lNext = lSolution - f * (lSolution - vEst) / 1.1;
                        }
                    }
                    else
                    {
                        // Secant step: with lengths 4 and 3.8 giving errors 50 and 20, the next
                        // length is 3.8 − 20·(3.8 − 4)/(20 − 50) ≈ 3.667.
                        lNext = (lSolution) - (1.000f * (f * (lSolution - vEst) / (f - vf)));   //   7-17
                    }

                    vEst = lSolution;
                    lSolution = lNext;
                    vf = f;
                    // A negative length estimate is replaced by 1% of the starting length so the
                    // search can continue.
                    if (lSolution < 0.0f)
                        lSolution = 0.01 * lInitial;
                    if (Math.Abs(f) < CLOSURE)
                        break;
                }
            }
            // Example: 4.23 m gives ceil(8.46) / 2 = 4.5 m.
            length = Math.Ceiling(length * 2.0f) / 2.0f;          //Round up to nearest 0.5m

            // The stored powers are recomputed at the rounded length using this instance, so
            // GetLoadPower reports the load for the returned length, not the solved one.
            loadpower = LoadPower(diameter, length, mtype, charge, ballsCharge, speed, forged, gearing, linerType, linerProfile, linerCondition).Power;
            bpower = ProcessPower(feed, bond, t_f80, f80, mtype, diameter, adjustment).Power;
            return length;
        }
        /// <summary>
        /// Each of these getters reruns the full MillPower search and then returns the field it
        /// refreshed.
        /// </summary>
        public string GetLoadPower(MillParameters m)
        {
            MillPower(m);
            return loadpower;
        }

        public string GetProcessPower(MillParameters m)
        {
            MillPower(m);
            return bpower;
        }

        public double GetDiameter(MillParameters m)
        {
            MillPower(m);
            return diameter;
        }

        /// <summary>
        /// The result's Power stays unset for a type that is neither ball nor SAG. Every result is
        /// multiplied by adjustment, so an adjustment of 0 gives 0 power.
        /// </summary>
        public DorvoTec.PowerAndUnit ProcessPower(double feed, double bond, double f80, double p80, DorvoTec.eMillType type, double diameter, double adjustment)
        {
            PowerAndUnit Process = new PowerAndUnit();
            if (type == eMillType.MILL_BALL)
            {
                // Ball-mill energy is 10·Wi·(1/√P − 1/√F) times the feed rate. Feed 100, work
                // index 12, p80 150 and f80 10000 give 100·12·10·(0.08165 − 0.01) ≈ 859.8. A p80
                // of 0 gives infinity.
                double process = feed * bond * 10.0f * (1.0f / Math.Sqrt(p80) - 1.0f / Math.Sqrt(f80));
                double c = 1.0f;
                // The fine-product correction applies when the p80 argument is 74 or less.
                // Example: p80 = 50 gives 60.3/57.25 ≈ 1.053.
                if (p80 > 74.0)
                {
                    c = 1.0f;
                }
                else
                {
                    c = (10.3 + p80) / (1.145 * p80);
                }
                process = c * process;
                process *= adjustment; 
                Process.Power = process.ToString();
            }
            else if (type == eMillType.MILL_SAG)
            {
                double d = 1.000f;
                double k3 = 0.0f;
                double x8 = 0.0f;

                // SAG constants come in bands of p80: above 1500, 1000, 500, 300 and 100, plus the
                // rest. p80 = 150 falls in the band with k3 = 1.14 and x8 = 30.
                if (p80 > 1500.0f)
                {
                    k3 = 1.05;
                    x8 = 300.0f;
                }
                else if (((p80 > 1000.0f)))
                {
                    k3 = 1.05;
                    x8 = 200.0f;
                }
                else if (((p80 > 500.0f)))
                {
                    k3 = 1.1;
                    x8 = 120.0f;
                }
                else if (((p80 > 300.0f)))
                {
                    k3 = 1.12;
                    x8 = 70.0f;
                }
                else if (((p80 > 100.0f)))
                {
                    k3 = 1.14;
                    x8 = 30.0f;
                }
                else
                {
                    k3 = 1.16;
                    x8 = 25.0f;
                }

                // The feed-size argument does not enter the SAG formula. p80 = 150 gives
                // 100·12·10·1.14/√120 ≈ 1248.9 for feed 100 and work index 12. A p80 at or below
                // x8 gives infinity or NaN.
                double process = feed * bond * 10.0f * k3 * (1.0f / Math.Sqrt(p80 - x8));

                // Mills wider than 31.1·0.3048 ≈ 9.479 m get a 15% increase.
                if (diameter > 31.1 * 0.3048)
                {
                    d = 1.15;
                }
                process = process * d;
                process *= adjustment; 
                Process.Power = process.ToString();
            }
            return Process;
        }

        public MassFlowAndUnit FeedFlowRate()
        {
            JALTELINHelperClass helper = new JALTELINHelperClass();
            MassFlowAndUnit Mass = new MassFlowAndUnit();
            ProcessStream fStream = helper.GetInputStreamData(mill, mill.FeedParameters);

            // The "#.##" format rounds to at most two decimals: 123.456 becomes "123.46".
            Mass.MassFlow = mill.FeedParameters.SimulationFeedRate.ToString("#.##");

            return Mass;
        }

        public MassFlowAndUnit RecycleFlowRate()
        {
            JALTELINHelperClass helper = new JALTELINHelperClass();
            MassFlowAndUnit Mass = new MassFlowAndUnit();
            ProcessStream cStream = null;

            // The recycle stream is looked up by the outlet name "Recycle Load". Without it
            // MassFlow stays unset, and callers that parse it fall back to 0.
            cStream = helper.GetNamedOutletProcessStream(mill, "Recycle Load");
            if (cStream != null)
            {
                Mass.MassFlow = cStream.MBStream.StreamTotalMassSolid.ToString("#.##");
            }

            return Mass;
        }

        public double GetDesignCapacity(double availability, double runtime)
        {

            double dry_feed_rate = 0.0f;
            double t = 100;

            // t is the run-time percentage of a day, and it is divided by 100 again below.
            // Availability 90, run time 24 and feed 100 give 100 / 0.9 / 1 ≈ 111.1.
            t = (runtime / 24.0f) * 100;

            double m;
            //dry
            if (Double.TryParse(FeedFlowRate().MassFlow, out m))
            {
                dry_feed_rate = m;
            }

            dry_feed_rate = dry_feed_rate / (availability / 100.0f) / (t / 100);
            return dry_feed_rate;
        }

        public double GetNominalCapacity()
        {

            double dry_feed_rate = 0.0f;

            //dry
            double m;
            // Same as GetDesignCapacity but without dividing by availability or run time; an
            // unparsable feed gives 0.
            if (Double.TryParse(FeedFlowRate().MassFlow, out m))
            {
                dry_feed_rate = m;
            }
            return dry_feed_rate;
        }

        public Distribution FeedDistribution()
        {
            JALTELINHelperClass helper = new JALTELINHelperClass();
            ProcessStream cStream = helper.GetInputStreamData(mill, mill.FeedParameters);
            // Null when the mill has no input stream.
            if (cStream != null)
                return cStream.MBStream.PSDOverall;

            return null;
        }

        public Distribution CalculateDefinedProduct(double mean, double alpha, Boolean n)
        {
            Distribution dist = new Distribution();


            // Sizes are copied from the feed distribution so the product curve shares its size
            // classes. A null feed distribution makes this loop throw a NullReferenceException.
            foreach (double a in FeedDistribution().PsdXSizes)
            {
                dist.PsdXSizes.Add(a);
            }

            dist.PsdName = "Rosin Rammler D80";
            dist.PsdParameter1 = mean;
            dist.PsdParameter2 = alpha;
            // The distribution's own calculation fills its values from the mean and alpha set
            // above.
            dist.CalculateXDistribution();

            return dist;
        }

        /// <summary>
        /// This overload writes the calculated product curve into the mill's overall gradation
        /// curve. It clears the old X and Y values first, then adds one point per size class.
        /// </summary>
        public void CalculateDefinedProduct(double mean, double alpha, double pebbles)
        {
            Distribution dist = CalculateDefinedProduct(mean, alpha, true);
            mill.gradation.GradationOverallCurve.GradationCurveName = dist.PsdName;
            mill.gradation.GradationOverallCurve.SizeUnit = "micron";
            mill.gradation.GradationOverallCurve.GradationCurveParameter1 = dist.PsdParameter1.ToString();
            mill.gradation.GradationOverallCurve.GradationCurveParameter2 = dist.PsdParameter2.ToString();
            mill.gradation.GradationOverallCurve.PebblePercentage = pebbles.ToString(); //Pebble Charge

            double size_50 = 50.0f;
            // SizeUnit was set to "micron" just above, so the cutoff is always 50,000.
            if (mill.gradation.GradationOverallCurve.SizeUnit == "micron") { size_50 *= 1000.0f; }

            mill.gradation.GradationOverallCurve.GradationCurveXValues.Clear();
            mill.gradation.GradationOverallCurve.GradationCurveYValues.Clear();
            for (int i = 0; i < dist.PsdXSizes.Count; i++)
            {
                mill.gradation.GradationOverallCurve.GradationCurveXValues.Add(dist.PsdXSizes[i]);
                // Each passing value is scaled by (1 − pebbles/100), and sizes at or above the
                // cutoff also gain pebbles/100. With pebbles 10, a value of 0.6 becomes 0.54 below
                // the cutoff and 0.64 above it. The distribution's values are changed in place.
                if (((double)dist.PsdXSizes[i]) < size_50)
                {
                    dist.PsdXValues[i] = ((double)dist.PsdXValues[i]) * (1.0f - ((double)pebbles) / 100.0f);
                }
                else {
                    dist.PsdXValues[i] = ((double)dist.PsdXValues[i]) * (1.0f - ((double)pebbles) / 100.0f) + ((double)pebbles) / 100.0f;
                }
                mill.gradation.GradationOverallCurve.GradationCurveYValues.Add(dist.PsdXValues[i]);
            }
        }
    }
}
