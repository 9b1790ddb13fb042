/*
 * Averages a list of car setups of one type, field by field, into a target setup. MergeSetups
 * first feeds every source value into its own AverageValue accumulator, then writes each
 * accumulator's mean back into the target, converting it to the field's type through the matching
 * AverageAs property. The type check runs inside the read loop, so a mismatch throws before the
 * target is touched. Differential settings are collected only from setups whose diff has the
 * matching type, and are written only when at least one value was collected; every other field is
 * written unconditionally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galrora.LFS.File.Setup.Validation;
using Galrora.LFS.File.Setup;

namespace Galrora.LFS.File.Setup.Merge
{
    public static class SetupMerger
    {
        /// <summary>
        /// Precondition: mergedSetup already carries the car Type that every source must match, and
        /// its sub-objects exist, since the method only assigns Value on them. mergedSetup may
        /// itself be in the list: all reads finish before the first write, so its old values count
        /// once like any other source. A null list throws when the loop starts. An empty list
        /// writes 0 to every unconditional field, because each accumulator's Average is 0 at count
        /// 0, while all diff fields keep their old values.
        /// </summary>
        public static void MergeSetups(List<Setup> setups, Setup mergedSetup)
        {
            AverageValue brakeBalance = new AverageValue();
            AverageValue brakeStrength = new AverageValue();
            AverageValue engineBrakeReduction = new AverageValue();

            AverageValue frontDiffCoastLocking = new AverageValue();
            AverageValue frontDiffPowerLocking = new AverageValue();
            AverageValue frontDiffPreload = new AverageValue();
            AverageValue frontDiffViscousThreshold = new AverageValue();
            AverageValue centreDiffTorqueSplit = new AverageValue();
            AverageValue centreDiffViscousThreshold = new AverageValue();
            AverageValue rearDiffCoastLocking = new AverageValue();
            AverageValue rearDiffPowerLocking = new AverageValue();
            AverageValue rearDiffPreload = new AverageValue();
            AverageValue rearDiffViscousThreshold = new AverageValue();

            AverageValue frontWing = new AverageValue();
            AverageValue rearWing = new AverageValue();

            AverageValue g1 = new AverageValue();
            AverageValue g2 = new AverageValue();
            AverageValue g3 = new AverageValue();
            AverageValue g4 = new AverageValue();
            AverageValue g5 = new AverageValue();
            AverageValue g6 = new AverageValue();
            AverageValue g7 = new AverageValue();
            AverageValue finalDrive = new AverageValue();

            AverageValue parallelSteer = new AverageValue();
            AverageValue frontCaster = new AverageValue();
            AverageValue frontToe = new AverageValue();
            AverageValue frontCamber = new AverageValue();
            AverageValue frontPressure = new AverageValue();
            AverageValue rearToe = new AverageValue();
            AverageValue rearCamber = new AverageValue();
            AverageValue rearPressure = new AverageValue();

            AverageValue frontARB = new AverageValue();
            AverageValue frontCompDamping = new AverageValue();
            AverageValue frontReboundDamping = new AverageValue();
            AverageValue frontSpringStiffness = new AverageValue();
            AverageValue frontSpringTravel = new AverageValue();
            AverageValue rearARB = new AverageValue();
            AverageValue rearCompDamping = new AverageValue();
            AverageValue rearReboundDamping = new AverageValue();
            AverageValue rearSpringStiffness = new AverageValue();
            AverageValue rearSpringTravel = new AverageValue();
            
            AverageValue tractionCtrlSpeed = new AverageValue();
            AverageValue tractionCtrlSlip = new AverageValue();

            foreach (Setup setup in setups)
            {
                // Checked for each setup before its values are read; because no target field is
                // written until after the loop, a wrong-type setup anywhere in the list throws and
                // leaves mergedSetup unchanged.
                if (setup.Type != mergedSetup.Type)
                {
                    throw new Exception("Merge cancelled, a setup of the wrong car type was in the setup list.");
                }

                brakeBalance.AddValue(setup.Brakes.BrakeBalance.Value);
                brakeStrength.AddValue(setup.Brakes.BrakeStrength.Value);
                engineBrakeReduction.AddValue(setup.Brakes.EngineBrakeReduction.Value);
                // Clutch-pack settings are averaged only over setups whose front diff is a clutch
                // pack, and viscous torque only over those whose front diff is viscous. Example:
                // front diff types clutch pack, viscous and clutch pack, with preloads 100 and
                // 200, give a preload mean of 150 over a count of 2 and one viscous value. Open
                // and locked diffs contribute nothing.
                if (setup.Diffs.Diff(DiffLocationEnum.Front).Type == DiffTypeEnum.ClutchPack)
                {
                    frontDiffCoastLocking.AddValue(setup.Diffs.Diff(DiffLocationEnum.Front).CoastLocking.Value);
                    frontDiffPowerLocking.AddValue(setup.Diffs.Diff(DiffLocationEnum.Front).PowerLocking.Value);
                    frontDiffPreload.AddValue(setup.Diffs.Diff(DiffLocationEnum.Front).Preload.Value);
                }
                if (setup.Diffs.Diff(DiffLocationEnum.Front).Type == DiffTypeEnum.Viscous)
                {
                    frontDiffViscousThreshold.AddValue(setup.Diffs.Diff(DiffLocationEnum.Front).ViscousTorque.Value);
                }
                // Torque split is collected from every setup whatever the centre diff type, so its
                // count equals the list length and its later count check only matters for an empty
                // list.
                centreDiffTorqueSplit.AddValue(setup.Diffs.Diff(DiffLocationEnum.Centre).TorqueSplit.Value);
                if (setup.Diffs.Diff(DiffLocationEnum.Centre).Type == DiffTypeEnum.Viscous)
                {
                    centreDiffViscousThreshold.AddValue(setup.Diffs.Diff(DiffLocationEnum.Centre).ViscousTorque.Value);
                }
                // Same type filter as the front diff, with separate accumulators, so front and
                // rear counts can differ.
                if (setup.Diffs.Diff(DiffLocationEnum.Rear).Type == DiffTypeEnum.ClutchPack)
                {
                    rearDiffCoastLocking.AddValue(setup.Diffs.Diff(DiffLocationEnum.Rear).CoastLocking.Value);
                    rearDiffPowerLocking.AddValue(setup.Diffs.Diff(DiffLocationEnum.Rear).PowerLocking.Value);
                    rearDiffPreload.AddValue(setup.Diffs.Diff(DiffLocationEnum.Rear).Preload.Value);
                }
                if (setup.Diffs.Diff(DiffLocationEnum.Rear).Type == DiffTypeEnum.Viscous)
                {
                    rearDiffViscousThreshold.AddValue(setup.Diffs.Diff(DiffLocationEnum.Rear).ViscousTorque.Value);
                }

                frontWing.AddValue(setup.Downforce.FrontWingAngle.Value);
                rearWing.AddValue(setup.Downforce.RearWingAngle.Value);

                // Every setup contributes to all eight ratio accumulators, Gear7 included, so each
                // gear's count equals the list length.
                g1.AddValue(setup.GearRatios.GearRatio(GearRatioTypeEnum.Gear1).Ratio.Value);
                g2.AddValue(setup.GearRatios.GearRatio(GearRatioTypeEnum.Gear2).Ratio.Value);
                g3.AddValue(setup.GearRatios.GearRatio(GearRatioTypeEnum.Gear3).Ratio.Value);
                g4.AddValue(setup.GearRatios.GearRatio(GearRatioTypeEnum.Gear4).Ratio.Value);
                g5.AddValue(setup.GearRatios.GearRatio(GearRatioTypeEnum.Gear5).Ratio.Value);
                g6.AddValue(setup.GearRatios.GearRatio(GearRatioTypeEnum.Gear6).Ratio.Value);
                g7.AddValue(setup.GearRatios.GearRatio(GearRatioTypeEnum.Gear7).Ratio.Value);
                finalDrive.AddValue(setup.GearRatios.GearRatio(GearRatioTypeEnum.FinalDrive).Ratio.Value);

                parallelSteer.AddValue(setup.Geometry.ParallelSteer.Value);
                frontCaster.AddValue(setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).Caster.Value);
                frontToe.AddValue(setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).ToeIn.Value);
                // Left and right camber go into one accumulator, as do left and right pressure, so
                // each setup adds two values and the merged left and right wheels later receive
                // the same mean. Example: cambers -2.0/-1.0 and -3.0/-2.0 give a total of -8.0
                // over 4 values, so both front wheels get -2.0.
                frontCamber.AddValue(setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).LeftWheel.Camber.Value);
                frontPressure.AddValue(setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).LeftWheel.TyrePressure.Value);
                frontCamber.AddValue(setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).RightWheel.Camber.Value);
                frontPressure.AddValue(setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).RightWheel.TyrePressure.Value);

                // Rear wheels are pooled the same way; caster is averaged only for the front.
                rearToe.AddValue(setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Rear).ToeIn.Value);
                rearCamber.AddValue(setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Rear).LeftWheel.Camber.Value);
                rearPressure.AddValue(setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Rear).LeftWheel.TyrePressure.Value);
                rearCamber.AddValue(setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Rear).RightWheel.Camber.Value);
                rearPressure.AddValue(setup.Geometry.GeometryArea(GeometryAreaLocationEnum.Rear).RightWheel.TyrePressure.Value);

                frontARB.AddValue(setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Front).AntiRollBarStiffness.Value);
                frontCompDamping.AddValue(setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Front).CompressionDamping.Value);
                frontReboundDamping.AddValue(setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Front).ReboundDamping.Value);
                frontSpringStiffness.AddValue(setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Front).SpringStiffness.Value);
                frontSpringTravel.AddValue(setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Front).SpringTravel.Value);

                rearARB.AddValue(setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Rear).AntiRollBarStiffness.Value);
                rearCompDamping.AddValue(setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Rear).CompressionDamping.Value);
                rearReboundDamping.AddValue(setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Rear).ReboundDamping.Value);
                rearSpringStiffness.AddValue(setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Rear).SpringStiffness.Value);
                rearSpringTravel.AddValue(setup.SuspensionLocations.Suspension(SuspensionLocationEnum.Rear).SpringTravel.Value);

                tractionCtrlSpeed.AddValue(setup.TractionControl.EngageSpeed.Value);
                tractionCtrlSlip.AddValue(setup.TractionControl.Slip.Value);
            }

            // Byte and ushort targets go through Convert, which rounds the decimal mean to the
            // nearest integer, with halves going to the even neighbour. Brake balances 60 and 61
            // average 60.5 and store 60, while 61 and 62 average 61.5 and store 62.
            mergedSetup.Brakes.BrakeBalance.Value = brakeBalance.AverageAsByte;
            mergedSetup.Brakes.BrakeStrength.Value = brakeStrength.AverageAsFloat;
            mergedSetup.Brakes.EngineBrakeReduction.Value = engineBrakeReduction.AverageAsByte;

            // Each diff field is written only when some source setup had the matching diff type;
            // otherwise the target keeps the value it already held. The merged diff's Type itself
            // is never changed here.
            if (frontDiffCoastLocking.Count != 0)
            {
                mergedSetup.Diffs.Diff(DiffLocationEnum.Front).CoastLocking.Value = frontDiffCoastLocking.AverageAsByte;
            }
            if (frontDiffPowerLocking.Count != 0)
            {
                mergedSetup.Diffs.Diff(DiffLocationEnum.Front).PowerLocking.Value = frontDiffPowerLocking.AverageAsByte;
            }
            if (frontDiffPreload.Count != 0)
            {
                mergedSetup.Diffs.Diff(DiffLocationEnum.Front).Preload.Value = frontDiffPreload.AverageAsUshort;
            }
            if (frontDiffViscousThreshold.Count != 0)
            {
                mergedSetup.Diffs.Diff(DiffLocationEnum.Front).ViscousTorque.Value = frontDiffViscousThreshold.AverageAsByte;
            }
            if (centreDiffTorqueSplit.Count != 0)
            {
                mergedSetup.Diffs.Diff(DiffLocationEnum.Centre).TorqueSplit.Value = centreDiffTorqueSplit.AverageAsByte;
            }
            if (centreDiffViscousThreshold.Count != 0)
            {
                mergedSetup.Diffs.Diff(DiffLocationEnum.Centre).ViscousTorque.Value = centreDiffViscousThreshold.AverageAsByte;
            }
            if (rearDiffCoastLocking.Count != 0)
            {
                mergedSetup.Diffs.Diff(DiffLocationEnum.Rear).CoastLocking.Value = rearDiffCoastLocking.AverageAsByte;
            }
            if (rearDiffPowerLocking.Count != 0)
            {
                mergedSetup.Diffs.Diff(DiffLocationEnum.Rear).PowerLocking.Value = rearDiffPowerLocking.AverageAsByte;
            }
            if (rearDiffPreload.Count != 0)
            {
                mergedSetup.Diffs.Diff(DiffLocationEnum.Rear).Preload.Value = rearDiffPreload.AverageAsUshort;
            }
            if (rearDiffViscousThreshold.Count != 0)
            {
                mergedSetup.Diffs.Diff(DiffLocationEnum.Rear).ViscousTorque.Value = rearDiffViscousThreshold.AverageAsByte;
            }

            mergedSetup.Downforce.FrontWingAngle.Value = frontWing.AverageAsByte;
            mergedSetup.Downforce.RearWingAngle.Value = rearWing.AverageAsByte;

            // Ratios are stored as a double converted from the decimal mean, so a mean with more
            // digits than double holds, such as 10/3, is rounded to the nearest double.
            mergedSetup.GearRatios.GearRatio(GearRatioTypeEnum.Gear1).Ratio.Value = g1.AverageAsDouble;
            mergedSetup.GearRatios.GearRatio(GearRatioTypeEnum.Gear2).Ratio.Value = g2.AverageAsDouble;
            mergedSetup.GearRatios.GearRatio(GearRatioTypeEnum.Gear3).Ratio.Value = g3.AverageAsDouble;
            mergedSetup.GearRatios.GearRatio(GearRatioTypeEnum.Gear4).Ratio.Value = g4.AverageAsDouble;
            mergedSetup.GearRatios.GearRatio(GearRatioTypeEnum.Gear5).Ratio.Value = g5.AverageAsDouble;
            mergedSetup.GearRatios.GearRatio(GearRatioTypeEnum.Gear6).Ratio.Value = g6.AverageAsDouble;
            mergedSetup.GearRatios.GearRatio(GearRatioTypeEnum.Gear7).Ratio.Value = g7.AverageAsDouble;
            mergedSetup.GearRatios.GearRatio(GearRatioTypeEnum.FinalDrive).Ratio.Value = finalDrive.AverageAsDouble;

            mergedSetup.Geometry.ParallelSteer.Value = parallelSteer.AverageAsByte;
            mergedSetup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).Caster.Value = frontCaster.AverageAsDouble;
            mergedSetup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).ToeIn.Value = frontToe.AverageAsDouble;
            // Both front wheels receive the same pooled camber and pressure means, so per-side
            // differences in the sources do not survive the merge.
            mergedSetup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).LeftWheel.Camber.Value = frontCamber.AverageAsDouble;
            mergedSetup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).LeftWheel.TyrePressure.Value = frontPressure.AverageAsUshort;
            mergedSetup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).RightWheel.Camber.Value = frontCamber.AverageAsDouble;
            mergedSetup.Geometry.GeometryArea(GeometryAreaLocationEnum.Front).RightWheel.TyrePressure.Value = frontPressure.AverageAsUshort;
            
            mergedSetup.Geometry.GeometryArea(GeometryAreaLocationEnum.Rear).ToeIn.Value = rearToe.AverageAsDouble;
            mergedSetup.Geometry.GeometryArea(GeometryAreaLocationEnum.Rear).LeftWheel.Camber.Value = rearCamber.AverageAsDouble;
            mergedSetup.Geometry.GeometryArea(GeometryAreaLocationEnum.Rear).LeftWheel.TyrePressure.Value = rearPressure.AverageAsUshort;
            mergedSetup.Geometry.GeometryArea(GeometryAreaLocationEnum.Rear).RightWheel.Camber.Value = rearCamber.AverageAsDouble;
            mergedSetup.Geometry.GeometryArea(GeometryAreaLocationEnum.Rear).RightWheel.TyrePressure.Value = rearPressure.AverageAsUshort;
           
            // Converting the decimal mean to float keeps about seven significant digits.
            mergedSetup.SuspensionLocations.Suspension(SuspensionLocationEnum.Front).AntiRollBarStiffness.Value = frontARB.AverageAsFloat;
            mergedSetup.SuspensionLocations.Suspension(SuspensionLocationEnum.Front).CompressionDamping.Value = frontCompDamping.AverageAsFloat;
            mergedSetup.SuspensionLocations.Suspension(SuspensionLocationEnum.Front).ReboundDamping.Value = frontReboundDamping.AverageAsFloat;
            mergedSetup.SuspensionLocations.Suspension(SuspensionLocationEnum.Front).SpringStiffness.Value = frontSpringStiffness.AverageAsFloat;
            mergedSetup.SuspensionLocations.Suspension(SuspensionLocationEnum.Front).SpringTravel.Value = frontSpringTravel.AverageAsFloat;

            mergedSetup.SuspensionLocations.Suspension(SuspensionLocationEnum.Rear).AntiRollBarStiffness.Value = rearARB.AverageAsFloat;
            mergedSetup.SuspensionLocations.Suspension(SuspensionLocationEnum.Rear).CompressionDamping.Value = rearCompDamping.AverageAsFloat;
            mergedSetup.SuspensionLocations.Suspension(SuspensionLocationEnum.Rear).ReboundDamping.Value = rearReboundDamping.AverageAsFloat;
            mergedSetup.SuspensionLocations.Suspension(SuspensionLocationEnum.Rear).SpringStiffness.Value = rearSpringStiffness.AverageAsFloat;
            mergedSetup.SuspensionLocations.Suspension(SuspensionLocationEnum.Rear).SpringTravel.Value = rearSpringTravel.AverageAsFloat;
            
            // Engage speed is rounded to a byte like the brake fields, while slip keeps a
            // fractional double mean.
            mergedSetup.TractionControl.EngageSpeed.Value = tractionCtrlSpeed.AverageAsByte;
            mergedSetup.TractionControl.Slip.Value = tractionCtrlSlip.AverageAsDouble;
        }
    }

    /// <summary>
    /// Running-mean accumulator. The AddValue overloads convert their argument to decimal and add
    /// it to a total while counting, and the AverageAs properties divide once at read time and
    /// convert to the caller's field type. Because the total is decimal, sums of byte and ushort
    /// inputs stay exact. Values can still be added after a read, and the next read reflects all of
    /// them.
    /// </summary>
    public class AverageValue
    {
        /// <summary>
        /// Number of AddValue calls; MergeSetups tests it against zero before writing diff fields.
        /// </summary>
        private int _count = 0;
        private decimal _total = 0;

        public int Count
        {
            get { return _count; }
        }

        /// <summary>
        /// Returns 0 for an empty accumulator rather than dividing by zero, so an unused
        /// accumulator reads as 0 through every AverageAs property. Example: values 1, 2 and 4 give
        /// 7/3, a decimal of about 2.3333333.
        /// </summary>
        public decimal Average
        {
            get 
            {
                if (_count == 0)
                {
                    return 0;
                }
                return _total / _count; 
            }
        }

        /// <summary>
        /// Convert.ToByte rounds the mean to the nearest whole number, halves to even, and throws
        /// OverflowException if the rounded mean falls outside 0 to 255, for instance when negative
        /// inputs reach a byte field.
        /// </summary>
        public byte AverageAsByte
        {
            get { return Convert.ToByte(this.Average); }
        }

        /// <summary>
        /// Same rounding and overflow rule as AverageAsByte, with a range of 0 to 65535.
        /// </summary>
        public ushort AverageAsUshort
        {
            get { return Convert.ToUInt16(this.Average); }
        }

        public float AverageAsFloat
        {
            get { return Convert.ToSingle(this.Average); }
        }

        /// <summary>
        /// Never throws, since every decimal lies within double's range.
        /// </summary>
        public double AverageAsDouble
        {
            get { return Convert.ToDouble(this.Average); }
        }

        /// <summary>
        /// Every other overload funnels here, so this is the only place the count and total change.
        /// A total beyond decimal's range throws OverflowException from the addition.
        /// </summary>
        public void AddValue(decimal value)
        {
            _count++;
            _total += value;
        }

        /// <summary>
        /// Convert.ToDecimal throws OverflowException for NaN, infinity or magnitudes beyond
        /// decimal's range, and keeps at most fifteen significant digits of the double.
        /// </summary>
        public void AddValue(double value)
        {
            this.AddValue(Convert.ToDecimal(value));
        }

        /// <summary>
        /// A float is converted with at most seven significant digits, so 0.1f adds exactly 0.1
        /// rather than its binary value.
        /// </summary>
        public void AddValue(float value)
        {
            this.AddValue(Convert.ToDecimal(value));
        }

        /// <summary>
        /// Byte and ushort inputs convert to decimal exactly.
        /// </summary>
        public void AddValue(byte value)
        {
            this.AddValue(Convert.ToDecimal(value));
        }

        public void AddValue(ushort value)
        {
            this.AddValue(Convert.ToDecimal(value));
        }
    }
}
