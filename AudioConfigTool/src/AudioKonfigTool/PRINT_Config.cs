/*
 * Draws the configuration held in an ASG_Config onto print pages. PrintPage takes the
 * PrintPageEventArgs of a print job, together with compression and sample-rate codes from the
 * caller. Page one carries a logo, the date, the threshold list, the codec, the sample rate, flag
 * checkboxes, timings and the start of the playlist table. When the table passes y 1000,
 * HasMorePages is set and the next call continues from the same slot on a second page. The fields
 * page_cnt and i carry that progress between calls and are reset to 0 and 1 when the table is
 * finished.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;

namespace AudioKonfigTool
{
    class PRINT_Config
    {
        /// <summary>
        /// Read on every page; if it is null, PrintPage shows a message and draws nothing.
        /// </summary>
        public ASG_Config _ASG_DATA = null;                     //Playlist Data

        /// <summary>
        /// 0 makes the next call draw page one; 1 makes it draw the continuation page.
        /// </summary>
        int page_cnt = 0;                                       //page for multiple page Printing
        /// <summary>
        /// Base y of the table: each row is drawn 30 below it, and the value grows by 20 for each
        /// printed slot.
        /// </summary>
        int y_pos_playlist = 0;                                   // variable y position on BIN File

        /// <summary>
        /// Next playlist slot to print, from 1 to 63; it persists between calls so page two resumes
        /// where page one stopped.
        /// </summary>
        int i = 1;
        /// <summary>
        /// Initialize ASG config Data
        /// </summary>
        /// <param name="ASG_Data"></param>
        public PRINT_Config(ASG_Config ASG_Data)
        {

            _ASG_DATA = ASG_Data;
        }


        
        //Plotting Checkboxes
        public Point[] CHK_BOX_NC(int x, int y) {

            Point point1 = new Point(x, y);
            Point point2 = new Point(x + 15, y);
            Point point3 = new Point(x + 15, y + 15);
            Point point4 = new Point(x, y + 15);

            Point[] BOX_NC;

            BOX_NC = new Point[] { point1, point2, point3, point4 };

            return BOX_NC;

        }
            /// <summary>
            /// DrawPolygon joins these eight points in order and closes back to the first, so the
            /// path traces the outline, then one diagonal, the right edge and the other diagonal,
            /// leaving a cross inside the box.
            /// </summary>
            public Point[] CHK_BOX_C(int x, int y){

             Point point1 = new Point(x, y);
             Point point2 = new Point(x + 15, y);
             Point point3 = new Point(x + 15, y + 15);
             Point point4 = new Point(x, y + 15);

             Point point5 = new Point(x, y);
             Point point6 = new Point(x + 15, y + 15);
             Point point7 = new Point(x + 15, y);
             Point point8 = new Point(x, y + 15);

            Point[] BOX_C;

            BOX_C = new Point[] { point1, point2, point3, point4 , point5 , point6 , point7 ,point8};

            return BOX_C;

        }


        /// <summary>
        /// Building the printpage
        /// </summary>
        public void PrintPage(Object sender, PrintPageEventArgs e , int Comp_Type, int Sample_Rate)
        {
            
            Graphics g = e.Graphics;

            Font titleFont = new Font("Arial", 24, FontStyle.Underline);

            Font txtFont = new Font("Arial", 12, FontStyle.Regular);

            Brush blackBrush = Brushes.Black;

            Pen blackPen = new Pen(Color.Black, 1);

            String text = String.Empty;

            // The logo is disposed at the end of every path through this method.
            Image prnt_logo = AudioConfigTool.Properties.Resources.prnt_logo; 
            Point loc = new Point(550, 50);

            // Reset on every call, so rows on the continuation page start at y 40.
            y_pos_playlist = 10;

            if(_ASG_DATA != null)
            {
            // This branch ends with a return, so the page_cnt == 1 branch runs only on a later
            // call.
            if (page_cnt == 0)
            {
           
                     e.Graphics.DrawImage(prnt_logo, loc);

                      text = "Audio Transducer Configuration";

                      g.DrawString(text, titleFont, blackBrush, 50, 51);

                      text = System.DateTime.Now.ToString();

                      g.DrawString(text, txtFont, blackBrush, 50, 90);

                      text = "Input Hysteresis:";

                      g.DrawString(text, txtFont, blackBrush, 50, 120);

                      g.DrawRectangle(blackPen, 50, 140, 300, 140);

                      // This loop's i is a local variable that hides the field i; the playlist
                      // loops further down use the field.
                      for (int i = 0; i < 6; i++)
                      {

                          // A low value of 0 prints AUTO; otherwise both values are multiplied by
                          // 1.54 and rounded, e.g. 10 gives 15.4 and prints 15 V.
                          if (_ASG_DATA.ParamLowValue[i] == 0)
                          {
                              text = "IN" + i.ToString() + " => AUTO";
                          }
                          else
                          {
                              text = "IN" + i.ToString() + " => " + Convert.ToString(Convert.ToInt16(Convert.ToDouble(_ASG_DATA.ParamLowValue[i]) * 1.54)) + " V .. " + Convert.ToString(Convert.ToInt16(Convert.ToDouble(_ASG_DATA.ParamHighValue[i]) * 1.54)) + " V";
                          }

                          g.DrawString(text, txtFont, blackBrush, 60, 150 + i * 20);
                      }

                      text = "Compression Type:";
                      g.DrawString(text, txtFont, blackBrush, 400, 120);
                      g.DrawRectangle(blackPen, 400, 140, 300, 40);

                      // Codes 0 to 11 select a codec name; any other code leaves text unchanged,
                      // so "Compression Type:" is drawn again inside the box.
                      if (Comp_Type == 0)
                      {
                          text = "ADPCM2";
                      }
                      if (Comp_Type == 1)
                      {
                          text = "ADPCM3";
                      }
                      if (Comp_Type == 2)
                      {
                          text = "ADPCM4";
                      }
                      if (Comp_Type == 3)
                      {
                          text = "ADPCM5";
                      }
                      if (Comp_Type == 4)
                      {
                          text = "ULAW6";
                      }
                      if (Comp_Type == 5)
                      {
                          text = "ULAW7";
                      }
                      if (Comp_Type == 6)
                      {
                          text = "ULAW8";
                      }
                      if (Comp_Type == 7)
                      {
                          text = "DULAW6";
                      }
                      if (Comp_Type == 8)
                      {
                          text = "DULAW7";
                      }
                      if (Comp_Type == 9)
                      {
                          text = "DULAW8";
                      }
                      if (Comp_Type == 10)
                      {
                          text = "VBR High Compression";
                      }
                      if (Comp_Type == 11)
                      {
                          text = "VBR Moderate Compession";
                      }
                      g.DrawString(text, txtFont, blackBrush, 410, 150);

                      text = "Sample Rate:";
                      g.DrawString(text, txtFont, blackBrush, 400, 180);
                      g.DrawRectangle(blackPen, 400, 200, 300, 40);

                      // Codes 0 to 6 select a rate; any other value draws "Sample Rate:" again
                      // inside the box.
                      if (Sample_Rate == 0)
                      {
                          text = "5.9 kHz";
                      }
                      if (Sample_Rate == 1)
                      {
                          text = "7.8 kHz";
                      }
                      if (Sample_Rate == 2)
                      {
                          text = "9.4 kHz";
                      }
                      if (Sample_Rate == 3)
                      {
                          text = "11.7 kHz";
                      }
                      if (Sample_Rate == 4)
                      {
                          text = "18.8 kHz";
                      }
                      if (Sample_Rate == 5)
                      {
                          text = "23.4 kHz";
                      }
                      if (Sample_Rate == 6)
                      {
                          text = "46.9 kHz";
                      }
                      g.DrawString(text, txtFont, blackBrush, 410, 210);

                         text = "Parameter:";

                         g.DrawString(text, txtFont, blackBrush, 50, 300);

                         g.DrawRectangle(blackPen, 50, 320, 300, 120);

                         text = "EnableOnlyPositiveEdge:";



                         g.DrawString(text, txtFont, blackBrush, 60, 330);

                         // Each flag gets a crossed box when true and an empty box when false, at
                         // x 300 and 2 px below its label.
                         if (_ASG_DATA.EnOnlyPosEdge)
                         {
                             g.DrawPolygon(blackPen, CHK_BOX_C(300, 332));
                         }
                         else
                         {
                             g.DrawPolygon(blackPen, CHK_BOX_NC(300, 332));
                         }

                         text = "EnableAcknowledgeAll:";

                         g.DrawString(text, txtFont, blackBrush, 60, 350);
                         if (_ASG_DATA.EnAckAll)
                         {
                             g.DrawPolygon(blackPen, CHK_BOX_C(300, 352));
                         }
                         else
                         {
                             g.DrawPolygon(blackPen, CHK_BOX_NC(300, 352));
                         }

                         text = "EnablePotentiometer:";

                         g.DrawString(text, txtFont, blackBrush, 60, 370);
                         if (_ASG_DATA.EnPoti)
                         {
                             g.DrawPolygon(blackPen, CHK_BOX_C(300, 372));
                         }
                         else
                         {
                             g.DrawPolygon(blackPen, CHK_BOX_NC(300, 372));
                         }

                         text = "EnablePreemtiveScheduling:";

                         g.DrawString(text, txtFont, blackBrush, 60, 390);
                         if (_ASG_DATA.EnPreemptiveScheduling)
                         {
                             g.DrawPolygon(blackPen, CHK_BOX_C(300, 392));
                         }
                         else
                         {
                             g.DrawPolygon(blackPen, CHK_BOX_NC(300, 392));
                         }

                         text = "EnableCommandBuffer:";

                         g.DrawString(text, txtFont, blackBrush, 60, 410);
                         if (_ASG_DATA.EnCommandBuffer)
                         {
                             g.DrawPolygon(blackPen, CHK_BOX_C(300, 412));
                         }
                         else
                         {
                             g.DrawPolygon(blackPen, CHK_BOX_NC(300, 412));
                         }

                         text = "Delay Timings:";

                         g.DrawString(text, txtFont, blackBrush, 400, 300);

                         g.DrawRectangle(blackPen, 400, 320, 300, 60);

                         text = "ParamTaccept:";

                         g.DrawString(text, txtFont, blackBrush, 410, 330);

                         // The stored value is printed times ten, e.g. 25 prints "250 ms".
                         text = Convert.ToString(_ASG_DATA.ParamTaccept*10) +" ms";

                         g.DrawString(text, txtFont, blackBrush, 580, 330);

                         text = "ParamTignoreEqual:";

                         g.DrawString(text, txtFont, blackBrush, 410, 350);

                         text = Convert.ToString(_ASG_DATA.ParamTignore*10) +" ms";

                         g.DrawString(text, txtFont, blackBrush, 580, 350);

                         text = "Acknowledgement Combination:";

                         g.DrawString(text, txtFont, blackBrush, 400, 380);

                         g.DrawRectangle(blackPen, 400, 400, 300, 40);

                         // AckCombination is printed minus 64, e.g. 67 prints 3.
                         text = "InputCombination:       " + Convert.ToString((_ASG_DATA.AckCombination-64));

                         g.DrawString(text, txtFont, blackBrush, 410, 410);

        
                         // The header row sits at y 460, and the first slot row is drawn at 490.
                         y_pos_playlist = 460;
     
                         text = "BinIn:";

                         g.DrawString(text, txtFont, blackBrush, 60, y_pos_playlist);

                         text = "FileName:";

                         g.DrawString(text, txtFont, blackBrush, 140, y_pos_playlist);
                  

           
                         text = "AckEn:";

                         g.DrawString(text, txtFont, blackBrush, 580, y_pos_playlist);

                         text = "Loop:";

                         g.DrawString(text, txtFont, blackBrush, 640, y_pos_playlist);

                        
                     // Only active slots print a row and use vertical space; inactive slots only
                     // advance i.
                     while (i<64)
                     {
                         
                             if (_ASG_DATA.PlayListData[i].Active)
                             {
                                 text = i.ToString(); g.DrawString(text, txtFont, blackBrush, 60, y_pos_playlist + 30);

                                 text = System.IO.Path.GetFileName(_ASG_DATA.PlayListData[i].AudioFile).ToString();
                                 g.DrawString(text, txtFont, blackBrush, 140, y_pos_playlist + 30);

                                 if (_ASG_DATA.PlayListData[i].EnAck)
                                 {
                                     g.DrawPolygon(blackPen, CHK_BOX_C(593, y_pos_playlist + 32));
                                 }
                                 else
                                 {
                                     g.DrawPolygon(blackPen, CHK_BOX_NC(593, y_pos_playlist + 32));
                                 }

                                 if (_ASG_DATA.PlayListData[i].Loop)
                                 {
                                     g.DrawPolygon(blackPen, CHK_BOX_C(653, y_pos_playlist + 32));
                                 }

                                 else
                                 {
                                     g.DrawPolygon(blackPen, CHK_BOX_NC(653, y_pos_playlist + 32));
                                 }

                                 // Each printed row moves the table down by 20 px.
                                 y_pos_playlist = y_pos_playlist + 20;
                             }
                             i++;

                         
                             // Once y is past 1000 the page ends and printing continues on page 2
                             // from the current i, if any slot is left.
                             if (y_pos_playlist > 1000 && i < 64)
                             {
                                 // Rows push y from 460 by 20 each, so the break happens after 28
                                 // printed rows (460 + 560 = 1020 > 1000). HasMorePages makes the
                                 // print job call PrintPage again, and page_cnt = 1 sends that
                                 // call to the continuation branch.
                                 e.HasMorePages = true;
                                 page_cnt = 1;
                                 break;
                             }
                      
                     }

                     // When every slot has been printed, i is reset for the next job and page_cnt
                     // stays 0; otherwise i keeps the slot to resume from.
                     if (i == 64)
                     {
                         i = 1;
                     }
                         // The frame starts at y 480 and its bottom edge lies at y_pos_playlist +
                         // 40, e.g. 1060 after 28 rows.
                         g.DrawRectangle(blackPen, 50, 480, 650, y_pos_playlist-440);
                         titleFont.Dispose();
                         txtFont.Dispose();
                         blackPen.Dispose();
                         prnt_logo.Dispose();
                         // Page one disposes its own drawing objects and leaves here, so it never
                         // reaches the dispose block at the end.
                         return;
                     }
                if (page_cnt == 1)
                   {

                       

                        // This loop has no page-break check, so every remaining active slot is
                        // drawn on this page.
                        while (i< 64)
                        {
                            if (_ASG_DATA.PlayListData[i].Active)
                            {

                                text = i.ToString();
                                g.DrawString(text, txtFont, blackBrush, 60, y_pos_playlist +30);
                                text = System.IO.Path.GetFileName(_ASG_DATA.PlayListData[i].AudioFile).ToString(); g.DrawString(text, txtFont, blackBrush, 140, y_pos_playlist+30);
                                if (_ASG_DATA.PlayListData[i].EnAck)
                                {
                                    g.DrawPolygon(blackPen, CHK_BOX_C(593, y_pos_playlist + 32));
                                }
                                else
                                {
                                    g.DrawPolygon(blackPen, CHK_BOX_NC(593, y_pos_playlist + 32));
                                }

                                if (_ASG_DATA.PlayListData[i].Loop)
                                {
                                    g.DrawPolygon(blackPen, CHK_BOX_C(653, y_pos_playlist + 32));
                                }

                                else
                                {
                                    g.DrawPolygon(blackPen, CHK_BOX_NC(653, y_pos_playlist + 32));
                                }
                                y_pos_playlist = y_pos_playlist + 20;
                            }
                             i++;

                       
                      
                        }

                        // The frame starts at y 30 and its bottom edge lies at y_pos_playlist +
                        // 40.
                        g.DrawRectangle(blackPen, 50, 30, 650, y_pos_playlist + 10);
                        // Ends the job and resets page_cnt and i so the next print starts again at
                        // page one, slot 1.
                        e.HasMorePages = false;
                        page_cnt = 0;
                        i = 1;
                    }
            }
            else
            {
                // Shown when no configuration object was given; nothing is drawn on the page.
                MessageBox.Show("Configuration invalid! No Audiofile added!");
             
            }
               
                 // Runs for the continuation page and for the null-data path; page one has already
                 // disposed its objects before returning.
                 titleFont.Dispose();
                 txtFont.Dispose();
                 blackPen.Dispose();
                 prnt_logo.Dispose();
                
        }

        
    }
}
