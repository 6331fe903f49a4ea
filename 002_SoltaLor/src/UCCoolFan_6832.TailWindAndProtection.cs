/*
 * Clamps and stores the alignment, current-limit, watt-limit, tail-wind, protection and none-mode
 * speed settings typed into the control's text boxes. Each KeyDown handler acts only on Return,
 * and most settings also have a LostFocus handler with the same body, so a value is committed
 * whether the user presses Return or leaves the box. Every handler passes the box text and the
 * field's range to CheckInputValid. A result of 1 replaces the text with the lower bound, and any
 * other nonzero result replaces it with the upper bound. The box text is then converted and
 * written into the shared m_csCoolFanParam object. Some upper bounds come from GetMaxCurLimit,
 * GetMaxVolLimit or other fields of m_csCoolFanParam, so those limits depend on values committed
 * earlier.
 */
#pragma warning disable 1591

namespace RenvaZo {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    
    
    /// <summary>
    /// UCCoolFan_6832
    /// </summary>
    public partial class UCCoolFan_6832 : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// Commits the align angle on Return. The text is checked against -180..180, replaced by
        /// the violated bound when CheckInputValid reports a problem, and only then parsed into
        /// Align_AlignAngle. Any other key leaves both the box and the parameter untouched.
        /// </summary>
        private void textBox_AlignAngle_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            // Gating on Return means a half-typed entry such as "-" is never checked or parsed
            // while the user is still typing.
            if(e.Key==Key.Return) {
                int nRet;
                // sender is cast with as, so this handler must be attached to a TextBox; for any
                // other sender the cast yields null and reading Text throws.
                nRet = CheckInputValid((sender as TextBox).Text, -180, 180);
                if(nRet != 0) {
                    // A result of 1 selects the lower-bound text. Any other nonzero result falls
                    // through to the upper-bound text, so an entry that CheckInputValid flags
                    // with, say, 2 becomes "180".
                    if(nRet == 1) {
                        (sender as TextBox).Text = "-180";
                    } else {
                        (sender as TextBox).Text = "180";
                    }
                }
                // The box text is converted rather than the original entry, so the stored value
                // matches what the box now shows after any clamp.
                m_csCoolFanParam.Align_AlignAngle = Convert.ToInt16((sender as TextBox).Text);
            }
        }
        
        /// <summary>
        /// Same check and store as the KeyDown handler, run when the box loses focus, so leaving
        /// the field with Tab or the mouse also commits the angle.
        /// </summary>
        private void textBox_AlignAngle_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, -180, 180);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "-180";
                    } else {
                        (sender as TextBox).Text = "180";
                    }
                }
                m_csCoolFanParam.Align_AlignAngle = Convert.ToInt16((sender as TextBox).Text);
        }
        
        /// <summary>
        /// The align DQ value is checked with double bounds 0d and 100d, so fractional entries pass
        /// unchanged. The default 6.0 lies inside, and a flagged entry becomes "0" or "100".
        /// </summary>
        private void textBox_AlignDQValue_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if(e.Key==Key.Return) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 0d, 100d);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "0";
                    } else {
                        (sender as TextBox).Text = "100";
                    }
                }
                // Stored as a double, so a fraction such as 6.5 is kept as entered.
                m_csCoolFanParam.Align_AlignDQValue = Convert.ToDouble((sender as TextBox).Text);
            }
        }
        
        /// <summary>
        /// LostFocus twin of the DQ value handler above, with the same 0..100 range and clamp
        /// texts.
        /// </summary>
        private void textBox_AlignDQValue_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 0d, 100d);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "0";
                    } else {
                        (sender as TextBox).Text = "100";
                    }
                }
                m_csCoolFanParam.Align_AlignDQValue = Convert.ToDouble((sender as TextBox).Text);
        }
        
        /// <summary>
        /// The upper bound comes from GetMaxCurLimit, which is evaluated once for the check and
        /// again for the replacement text. Both calls must return the same value for the box and
        /// the stored threshold to agree.
        /// </summary>
        private void textBox_CurrentLimitThreshold_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if(e.Key==Key.Return) {
                int nRet;
                // The lower bound is 1, so the default threshold 1.0 set in InitParamValue sits
                // exactly on it and is accepted.
                nRet = CheckInputValid((sender as TextBox).Text, 1, GetMaxCurLimit());
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "1";
                    } else {
                        (sender as TextBox).Text = GetMaxCurLimit().ToString();
                    }
                }
                // Converted to double, so any fractional threshold between 1 and the maximum is
                // kept.
                m_csCoolFanParam.CurLimit_Threshold = Convert.ToDouble((sender as TextBox).Text);
            }
        }
        
        /// <summary>
        /// Focus-loss twin of the current-limit handler, reading GetMaxCurLimit again at the moment
        /// focus leaves.
        /// </summary>
        private void textBox_CurrentLimitThreshold_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 1, GetMaxCurLimit());
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "1";
                    } else {
                        (sender as TextBox).Text = GetMaxCurLimit().ToString();
                    }
                }
                m_csCoolFanParam.CurLimit_Threshold = Convert.ToDouble((sender as TextBox).Text);
        }
        
        /// <summary>
        /// The watt-limit decrement is limited to 1..10, and its default is 3.
        /// </summary>
        private void textBox_DecValue_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if(e.Key==Key.Return) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 1, 10);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "1";
                    } else {
                        (sender as TextBox).Text = "10";
                    }
                }
                // Convert.ToByte fits every value in 1..10, so the clamp bounds never exceed the
                // byte range.
                m_csCoolFanParam.WattLimit_DecValue = Convert.ToByte((sender as TextBox).Text);
            }
        }
        
        /// <summary>
        /// Same 1..10 check and byte store, run when the box loses focus.
        /// </summary>
        private void textBox_DecValue_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 1, 10);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "1";
                    } else {
                        (sender as TextBox).Text = "10";
                    }
                }
                m_csCoolFanParam.WattLimit_DecValue = Convert.ToByte((sender as TextBox).Text);
        }
        
        /// <summary>
        /// The watt-limit threshold is limited to 10..250 and stored as UInt16; the default 120
        /// lies inside.
        /// </summary>
        private void textBox_WattLimitThreshold_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if(e.Key==Key.Return) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 10, 250);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "10";
                    } else {
                        (sender as TextBox).Text = "250";
                    }
                }
                m_csCoolFanParam.WattLimit_Threshold = Convert.ToUInt16((sender as TextBox).Text);
            }
        }
        
        /// <summary>
        /// Focus-loss twin of the watt-limit threshold handler.
        /// </summary>
        private void textBox_WattLimitThreshold_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 10, 250);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "10";
                    } else {
                        (sender as TextBox).Text = "250";
                    }
                }
                m_csCoolFanParam.WattLimit_Threshold = Convert.ToUInt16((sender as TextBox).Text);
        }
        
        /// <summary>
        /// The tail-wind start speed is limited to 1000..10000 and stored as UInt16, which holds up
        /// to 65535; the default is 1300.
        /// </summary>
        private void textBox_TailWindStartSpeed_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if(e.Key==Key.Return) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 1000, 10000);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "1000";
                    } else {
                        (sender as TextBox).Text = "10000";
                    }
                }
                m_csCoolFanParam.TailWind_TailWindStartSpeed = Convert.ToUInt16((sender as TextBox).Text);
            }
        }
        
        /// <summary>
        /// Same 1000..10000 check and UInt16 store on focus loss.
        /// </summary>
        private void textBox_TailWindStartSpeed_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 1000, 10000);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "1000";
                    } else {
                        (sender as TextBox).Text = "10000";
                    }
                }
                m_csCoolFanParam.TailWind_TailWindStartSpeed = Convert.ToUInt16((sender as TextBox).Text);
        }
        
        /// <summary>
        /// The upper bound here is not a constant: it is 80 percent of SpeedControl_MotorMaxSpeed,
        /// read when Return is pressed. With the default 30000 the limit is 24000, so the default
        /// 20000 is accepted and an entry of 25000 lies above the limit.
        /// </summary>
        private void textBox_TailWindHighSpeedThreshold_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if(e.Key==Key.Return) {
                ushort MaxHighSpeed = 0;
                // The product is a double, and the cast to ushort drops any fraction. For example,
                // a max speed of 30001 gives 24000.8, which becomes a limit of 24000.
                MaxHighSpeed = (ushort)(0.8 * m_csCoolFanParam.SpeedControl_MotorMaxSpeed);

                int nRet;
                // The limit is read at commit time only. A later change to the motor max speed
                // does not revisit a threshold that is already stored.
                nRet = CheckInputValid((sender as TextBox).Text, 1000, MaxHighSpeed);
                if (nRet != 0) {
                    if (nRet == 1) {
                        (sender as TextBox).Text = "1000";
                    }
                    else {
                        (sender as TextBox).Text = MaxHighSpeed.ToString();
                    }
                }
                // Converted with UInt16, the same type as the computed limit, so a clamped value
                // converts.
                m_csCoolFanParam.TailWind_WindHighSpeedThreshold = Convert.ToUInt16((sender as TextBox).Text);
            }
        }
        
        /// <summary>
        /// LostFocus twin, which recomputes the 80 percent limit from the current max speed before
        /// checking.
        /// </summary>
        private void textBox_TailWindHighSpeedThreshold_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
            ushort MaxHighSpeed=0;
            MaxHighSpeed = (ushort)(0.8 * m_csCoolFanParam.SpeedControl_MotorMaxSpeed);

            int nRet;
            nRet = CheckInputValid((sender as TextBox).Text, 1000, MaxHighSpeed);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "1000";
                    } else {
                        (sender as TextBox).Text = MaxHighSpeed.ToString();
                    }
                }
            m_csCoolFanParam.TailWind_WindHighSpeedThreshold = Convert.ToUInt16((sender as TextBox).Text);
        }
        
        /// <summary>
        /// The tail-wind align time is limited to 1000..5000 and stored as UInt16; the default is
        /// 1800.
        /// </summary>
        private void textBox_TailWindAlignTime_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if(e.Key==Key.Return) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 1000, 5000);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "1000";
                    } else {
                        (sender as TextBox).Text = "5000";
                    }
                }
                m_csCoolFanParam.TailWind_TailWindAlignTime = Convert.ToUInt16((sender as TextBox).Text);
            }
        }
        
        /// <summary>
        /// Same 1000..5000 check on focus loss.
        /// </summary>
        private void textBox_TailWindAlignTime_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 1000, 5000);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "1000";
                    } else {
                        (sender as TextBox).Text = "5000";
                    }
                }
                m_csCoolFanParam.TailWind_TailWindAlignTime = Convert.ToUInt16((sender as TextBox).Text);
        }
        
        /// <summary>
        /// The tail-wind DQ proportional gain is limited to 0..8 as doubles; the default is 5.5. In
        /// this file every KP box uses 0..8 and every KI box uses 0..1.
        /// </summary>
        private void textBox_TailWindDQKP_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if(e.Key==Key.Return) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 0d, 8d);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "0";
                    } else {
                        (sender as TextBox).Text = "8";
                    }
                }
                m_csCoolFanParam.TailWind_TailWindDQKP = Convert.ToDouble((sender as TextBox).Text);
            }
        }
        
        /// <summary>
        /// Focus-loss twin of the DQ KP handler.
        /// </summary>
        private void textBox_TailWindDQKP_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 0d, 8d);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "0";
                    } else {
                        (sender as TextBox).Text = "8";
                    }
                }
                m_csCoolFanParam.TailWind_TailWindDQKP = Convert.ToDouble((sender as TextBox).Text);
        }
        
        /// <summary>
        /// The DQ integral gain counterpart is limited to 0..1; the default is 0.4.
        /// </summary>
        private void textBox_TailWindDQKI_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if(e.Key==Key.Return) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 0d, 1d);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "0";
                    } else {
                        (sender as TextBox).Text = "1";
                    }
                }
                m_csCoolFanParam.TailWind_TailWindDQKI = Convert.ToDouble((sender as TextBox).Text);
            }
        }
        
        /// <summary>
        /// Same 0..1 check and double store on focus loss.
        /// </summary>
        private void textBox_TailWindDQKI_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 0d, 1d);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "0";
                    } else {
                        (sender as TextBox).Text = "1";
                    }
                }
                m_csCoolFanParam.TailWind_TailWindDQKI = Convert.ToDouble((sender as TextBox).Text);
        }
        
        /// <summary>
        /// The tail-wind speed-loop KP uses the same 0..8 range as the DQ gain. Its default of 0.05
        /// means small fractions must survive the double conversion.
        /// </summary>
        private void textBox_TailWindSpeedKP_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if(e.Key==Key.Return) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 0d, 8d);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "0";
                    } else {
                        (sender as TextBox).Text = "8";
                    }
                }
                m_csCoolFanParam.TailWind_TailWindSpeedKp = Convert.ToDouble((sender as TextBox).Text);
            }
        }
        
        /// <summary>
        /// Focus-loss twin of the speed KP handler.
        /// </summary>
        private void textBox_TailWindSpeedKP_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 0d, 8d);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "0";
                    } else {
                        (sender as TextBox).Text = "8";
                    }
                }
                m_csCoolFanParam.TailWind_TailWindSpeedKp = Convert.ToDouble((sender as TextBox).Text);
        }
        
        /// <summary>
        /// The speed-loop KI is limited to 0..1; the default is 0.015.
        /// </summary>
        private void textBox_TailWindSpeedKI_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if(e.Key==Key.Return) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 0d, 1d);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "0";
                    } else {
                        (sender as TextBox).Text = "1";
                    }
                }
                m_csCoolFanParam.TailWind_TailWindSpeedKi = Convert.ToDouble((sender as TextBox).Text);
            }
        }
        
        /// <summary>
        /// Same 0..1 check on focus loss.
        /// </summary>
        private void textBox_TailWindSpeedKI_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 0d, 1d);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "0";
                    } else {
                        (sender as TextBox).Text = "1";
                    }
                }
                m_csCoolFanParam.TailWind_TailWindSpeedKi = Convert.ToDouble((sender as TextBox).Text);
        }
        
        /// <summary>
        /// Writes TailWind_DQKPTailWind, which is a separate field from TailWind_TailWindDQKP
        /// above, with the same 0..8 range; the default is 1.5.
        /// </summary>
        private void textBox_DQKP_TailWind_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if(e.Key==Key.Return) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 0d, 8d);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "0";
                    } else {
                        (sender as TextBox).Text = "8";
                    }
                }
                m_csCoolFanParam.TailWind_DQKPTailWind = Convert.ToDouble((sender as TextBox).Text);
            }
        }
        
        /// <summary>
        /// Focus-loss twin, storing into TailWind_DQKPTailWind.
        /// </summary>
        private void textBox_DQKP_TailWind_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 0d, 8d);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "0";
                    } else {
                        (sender as TextBox).Text = "8";
                    }
                }
                m_csCoolFanParam.TailWind_DQKPTailWind = Convert.ToDouble((sender as TextBox).Text);
        }
        
        /// <summary>
        /// Writes TailWind_DQKITailWind, separate from TailWind_TailWindDQKI, with a 0..1 range;
        /// the default is 0.18.
        /// </summary>
        private void textBox_DQKI_TailWind_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if(e.Key==Key.Return) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 0d, 1d);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "0";
                    } else {
                        (sender as TextBox).Text = "1";
                    }
                }
                m_csCoolFanParam.TailWind_DQKITailWind = Convert.ToDouble((sender as TextBox).Text);
            }
        }
        
        /// <summary>
        /// Same 0..1 check and store on focus loss.
        /// </summary>
        private void textBox_DQKI_TailWind_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 0d, 1d);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "0";
                    } else {
                        (sender as TextBox).Text = "1";
                    }
                }
                m_csCoolFanParam.TailWind_DQKITailWind = Convert.ToDouble((sender as TextBox).Text);
        }
        
        /// <summary>
        /// The counter-clockwise tail-wind run current is limited to 0.1..15. The lower bound is
        /// fractional, so its clamp text is "0.1"; the default is 5.
        /// </summary>
        private void textBox_IQTailWindCCWRunCURRENT_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if(e.Key==Key.Return) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 0.1, 15);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "0.1";
                    } else {
                        (sender as TextBox).Text = "15";
                    }
                }
                m_csCoolFanParam.TailWind_IQTailWindCCWRunCur = Convert.ToDouble((sender as TextBox).Text);
            }
        }
        
        /// <summary>
        /// Focus-loss twin with the same 0.1..15 range.
        /// </summary>
        private void textBox_IQTailWindCCWRunCURRENT_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 0.1, 15);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "0.1";
                    } else {
                        (sender as TextBox).Text = "15";
                    }
                }
                m_csCoolFanParam.TailWind_IQTailWindCCWRunCur = Convert.ToDouble((sender as TextBox).Text);
        }
        
        /// <summary>
        /// The over-soft-current value shares the 1..GetMaxCurLimit range with the current-limit
        /// threshold and the DAC over-current value; its default is 10.
        /// </summary>
        private void textBox_OverSoftCurrentValue_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if(e.Key==Key.Return) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 1, GetMaxCurLimit());
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "1";
                    } else {
                        (sender as TextBox).Text = GetMaxCurLimit().ToString();
                    }
                }
                m_csCoolFanParam.Protection_OverSoftCurValue = Convert.ToDouble((sender as TextBox).Text);
            }
        }
        
        /// <summary>
        /// Re-reads GetMaxCurLimit on focus loss for both the check and the replacement text.
        /// </summary>
        private void textBox_OverSoftCurrentValue_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 1, GetMaxCurLimit());
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "1";
                    } else {
                        (sender as TextBox).Text = GetMaxCurLimit().ToString();
                    }
                }
                m_csCoolFanParam.Protection_OverSoftCurValue = Convert.ToDouble((sender as TextBox).Text);
        }
        
        /// <summary>
        /// The over-current recover time is limited to 1000..10000 and stored as UInt16; the
        /// default is 2000.
        /// </summary>
        private void textBox_OverCurrentRecoverTime_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if(e.Key==Key.Return) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 1000, 10000);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "1000";
                    } else {
                        (sender as TextBox).Text = "10000";
                    }
                }
                m_csCoolFanParam.Protection_OverCurRecoverTime = Convert.ToUInt16((sender as TextBox).Text);
            }
        }
        
        /// <summary>
        /// Same check and store on focus loss.
        /// </summary>
        private void textBox_OverCurrentRecoverTime_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 1000, 10000);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "1000";
                    } else {
                        (sender as TextBox).Text = "10000";
                    }
                }
                m_csCoolFanParam.Protection_OverCurRecoverTime = Convert.ToUInt16((sender as TextBox).Text);
        }
        
        /// <summary>
        /// The over-protect voltage runs from 12 up to GetMaxVolLimit; the default is 15.
        /// </summary>
        private void textBox_OverProtectVoltage_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if(e.Key==Key.Return) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 12, GetMaxVolLimit());
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "12";
                    } else {
                        (sender as TextBox).Text = GetMaxVolLimit().ToString();
                    }
                }
                m_csCoolFanParam.Protection_OverProtectVol = Convert.ToDouble((sender as TextBox).Text);
            }
        }
        
        /// <summary>
        /// Focus-loss twin, calling GetMaxVolLimit again for the bound and the text.
        /// </summary>
        private void textBox_OverProtectVoltage_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 12, GetMaxVolLimit());
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "12";
                    } else {
                        (sender as TextBox).Text = GetMaxVolLimit().ToString();
                    }
                }
                m_csCoolFanParam.Protection_OverProtectVol = Convert.ToDouble((sender as TextBox).Text);
        }
        
        /// <summary>
        /// The over-recover voltage has a floor of 6 but the same GetMaxVolLimit ceiling as the
        /// over-protect voltage. Its stored value later caps the under-recover voltage.
        /// </summary>
        private void textBox_OverRecoverVoltage_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if(e.Key==Key.Return) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 6, GetMaxVolLimit());
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "6";
                    } else {
                        (sender as TextBox).Text = GetMaxVolLimit().ToString();
                    }
                }
                m_csCoolFanParam.Protection_OverRecoverVol = Convert.ToDouble((sender as TextBox).Text);
            }
        }
        
        /// <summary>
        /// Same 6..GetMaxVolLimit check on focus loss.
        /// </summary>
        private void textBox_OverRecoverVoltage_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 6, GetMaxVolLimit());
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "6";
                    } else {
                        (sender as TextBox).Text = GetMaxVolLimit().ToString();
                    }
                }
                m_csCoolFanParam.Protection_OverRecoverVol = Convert.ToDouble((sender as TextBox).Text);
        }
        
        /// <summary>
        /// The upper bound is Protection_OverRecoverVol minus 2, which keeps a gap of 2 below the
        /// over-recover voltage. With the default 14 the range is 6.5..12, so the default 8 passes.
        /// </summary>
        private void textBox_UnderRecoverVoltage_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if(e.Key==Key.Return) {
                int nRet;
                // The cap is read from m_csCoolFanParam when this handler runs. Lowering the
                // over-recover voltage afterwards does not re-check a value already stored here.
                nRet = CheckInputValid((sender as TextBox).Text, 6.5, m_csCoolFanParam.Protection_OverRecoverVol-2);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "6.5";
                    } else {
                        (sender as TextBox).Text = (m_csCoolFanParam.Protection_OverRecoverVol - 2).ToString();
                    }
                }
                // Converted as a double, so a half step such as 6.5 is kept.
                m_csCoolFanParam.Protection_UnderRecoverVol = Convert.ToDouble((sender as TextBox).Text);
            }
        }
        
        /// <summary>
        /// Focus-loss twin, which recomputes OverRecoverVol − 2 at that moment.
        /// </summary>
        private void textBox_UnderRecoverVoltage_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 6.5, m_csCoolFanParam.Protection_OverRecoverVol - 2);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "6.5";
                    } else {
                        (sender as TextBox).Text = (m_csCoolFanParam.Protection_OverRecoverVol - 2).ToString();
                    }
                }
                m_csCoolFanParam.Protection_UnderRecoverVol = Convert.ToDouble((sender as TextBox).Text);
        }
        
        /// <summary>
        /// The under-protect voltage must lie at least 0.5 below the under-recover voltage. With
        /// the default 8 the range is 6..7.5, and the default 7 passes. This completes the chain
        /// over-recover → under-recover → under-protect, in which each cap uses the value the
        /// previous field last stored.
        /// </summary>
        private void textBox_UnderProtectVoltage_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if(e.Key==Key.Return) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 6, m_csCoolFanParam.Protection_UnderRecoverVol-0.5);
                // The lower-bound text is written as "6.0", which parses to the same 6 that was
                // passed to CheckInputValid.
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "6.0";
                    } else {
                        (sender as TextBox).Text = (m_csCoolFanParam.Protection_UnderRecoverVol - 0.5).ToString();
                    }
                }
                // The stored value feeds no other check in this file; it is the end of the voltage
                // chain.
                m_csCoolFanParam.Protection_UnderProtectVol = Convert.ToDouble((sender as TextBox).Text);
            }
        }
        
        /// <summary>
        /// Focus-loss twin, which recomputes UnderRecoverVol − 0.5 at that moment.
        /// </summary>
        private void textBox_UnderProtectVoltage_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 6, m_csCoolFanParam.Protection_UnderRecoverVol - 0.5);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "6.0";
                    } else {
                        (sender as TextBox).Text = (m_csCoolFanParam.Protection_UnderRecoverVol - 0.5).ToString();
                    }
                }
                m_csCoolFanParam.Protection_UnderProtectVol = Convert.ToDouble((sender as TextBox).Text);
        }
        
        /// <summary>
        /// The stall recover time is limited to 1000..10000 and stored as UInt16; the default is
        /// 2000.
        /// </summary>
        private void textBox_StallRecoverTime_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if(e.Key==Key.Return) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 1000, 10000);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "1000";
                    } else {
                        (sender as TextBox).Text = "10000";
                    }
                }
                m_csCoolFanParam.Protection_StallRecoverTime = Convert.ToUInt16((sender as TextBox).Text);
            }
        }
        
        /// <summary>
        /// Same check and store on focus loss.
        /// </summary>
        private void textBox_StallRecoverTime_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 1000, 10000);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "1000";
                    } else {
                        (sender as TextBox).Text = "10000";
                    }
                }
                m_csCoolFanParam.Protection_StallRecoverTime = Convert.ToUInt16((sender as TextBox).Text);
        }
        
        /// <summary>
        /// The stall retry start count is limited to 1..10 and stored as a byte; the default is 2.
        /// </summary>
        private void textBox_StallretryStartCount_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if(e.Key==Key.Return) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 1, 10);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "1";
                    } else {
                        (sender as TextBox).Text = "10";
                    }
                }
                m_csCoolFanParam.Protection_StallRetryStartCount = Convert.ToByte((sender as TextBox).Text);
            }
        }
        
        /// <summary>
        /// Focus-loss twin with the same 1..10 range.
        /// </summary>
        private void textBox_StallretryStartCount_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 1, 10);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "1";
                    } else {
                        (sender as TextBox).Text = "10";
                    }
                }
                m_csCoolFanParam.Protection_StallRetryStartCount = Convert.ToByte((sender as TextBox).Text);
        }
        
        /// <summary>
        /// The DAC over-current value is limited to 1..GetMaxCurLimit; the default is 10.
        /// </summary>
        private void textBox_DAC_OverCurValue_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if(e.Key==Key.Return) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 1, GetMaxCurLimit());
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "1";
                    } else {
                        (sender as TextBox).Text = GetMaxCurLimit().ToString();
                    }
                }
                m_csCoolFanParam.Protection_DACOverCurValue = Convert.ToDouble((sender as TextBox).Text);
            }
        }
        
        /// <summary>
        /// Same range on focus loss, re-reading GetMaxCurLimit.
        /// </summary>
        private void textBox_DAC_OverCurValue_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 1, GetMaxCurLimit());
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "1";
                    } else {
                        (sender as TextBox).Text = GetMaxCurLimit().ToString();
                    }
                }
                m_csCoolFanParam.Protection_DACOverCurValue = Convert.ToDouble((sender as TextBox).Text);
        }
        
        /// <summary>
        /// The none-mode speed is limited to 500..60000 and committed on Return. The upper bound is
        /// below UInt16's 65535, so the clamped upper text converts; the default is 10000.
        /// </summary>
        private void textBox_NoneModeSpeed_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if(e.Key==Key.Return) {
                int nRet;
                nRet = CheckInputValid((sender as TextBox).Text, 500, 60000);
                if(nRet != 0) {
                    if(nRet == 1) {
                        (sender as TextBox).Text = "500";
                    } else {
                        (sender as TextBox).Text = "60000";
                    }
                }
                m_csCoolFanParam.SpeedControl_NoneModeSpeed = Convert.ToUInt16((sender as TextBox).Text);
            }
        }
    }
}

#pragma warning restore 1591
