namespace NorneVio.Module.Win.Controls {
    public partial class DateTimePickerPopup {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if ( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.calendarControl1 = new DevExpress.XtraEditors.Controls.CalendarControl();
            this.checkButton1 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton2 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton3 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton4 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton5 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton6 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton11 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton12 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton13 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton14 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton15 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton16 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton19 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton20 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton21 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton22 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton23 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton24 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton27 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton28 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton29 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton30 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton31 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton32 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton35 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton36 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton37 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton38 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton39 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton40 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton43 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton44 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton45 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton46 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton47 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton48 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton51 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton52 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton53 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton54 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton55 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton56 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton59 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton60 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton61 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton62 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton63 = new DevExpress.XtraEditors.CheckButton();
            this.checkButton64 = new DevExpress.XtraEditors.CheckButton();
            ((System.ComponentModel.ISupportInitialize)(this.calendarControl1.CalendarTimeProperties)).BeginInit();
            this.SuspendLayout();
            // 
            // calendarControl1
            // 
            this.calendarControl1.CalendarTimeEditing = DevExpress.Utils.DefaultBoolean.True;
            this.calendarControl1.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis)});
            this.calendarControl1.Location = new System.Drawing.Point(3, 3);
            this.calendarControl1.Name = "calendarControl1";
            this.calendarControl1.ShowWeekNumbers = true;
            this.calendarControl1.Size = new System.Drawing.Size(371, 228);
            this.calendarControl1.TabIndex = 0;
            this.calendarControl1.VistaCalendarViewStyle = ((DevExpress.XtraEditors.VistaCalendarViewStyle)(((DevExpress.XtraEditors.VistaCalendarViewStyle.MonthView | DevExpress.XtraEditors.VistaCalendarViewStyle.YearView) | DevExpress.XtraEditors.VistaCalendarViewStyle.CenturyView)));
            // 
            // checkButton1
            // 
            this.checkButton1.Location = new System.Drawing.Point(473, 3);
            this.checkButton1.Name = "checkButton1";
            this.checkButton1.Size = new System.Drawing.Size(44, 23);
            this.checkButton1.TabIndex = 1;
            this.checkButton1.Text = "00:00";
            this.checkButton1.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton2
            // 
            this.checkButton2.Location = new System.Drawing.Point(523, 3);
            this.checkButton2.Name = "checkButton2";
            this.checkButton2.Size = new System.Drawing.Size(44, 23);
            this.checkButton2.TabIndex = 2;
            this.checkButton2.Text = "00:30";
            this.checkButton2.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton3
            // 
            this.checkButton3.Location = new System.Drawing.Point(573, 3);
            this.checkButton3.Name = "checkButton3";
            this.checkButton3.Size = new System.Drawing.Size(44, 23);
            this.checkButton3.TabIndex = 3;
            this.checkButton3.Text = "01:00";
            this.checkButton3.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton4
            // 
            this.checkButton4.Location = new System.Drawing.Point(623, 3);
            this.checkButton4.Name = "checkButton4";
            this.checkButton4.Size = new System.Drawing.Size(44, 23);
            this.checkButton4.TabIndex = 4;
            this.checkButton4.Text = "01:30";
            this.checkButton4.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton5
            // 
            this.checkButton5.Location = new System.Drawing.Point(673, 3);
            this.checkButton5.Name = "checkButton5";
            this.checkButton5.Size = new System.Drawing.Size(44, 23);
            this.checkButton5.TabIndex = 5;
            this.checkButton5.Text = "02:00";
            this.checkButton5.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton6
            // 
            this.checkButton6.Location = new System.Drawing.Point(723, 3);
            this.checkButton6.Name = "checkButton6";
            this.checkButton6.Size = new System.Drawing.Size(44, 23);
            this.checkButton6.TabIndex = 6;
            this.checkButton6.Text = "02:30";
            this.checkButton6.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton11
            // 
            this.checkButton11.Location = new System.Drawing.Point(723, 32);
            this.checkButton11.Name = "checkButton11";
            this.checkButton11.Size = new System.Drawing.Size(44, 23);
            this.checkButton11.TabIndex = 14;
            this.checkButton11.Text = "02:30";
            this.checkButton11.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton12
            // 
            this.checkButton12.Location = new System.Drawing.Point(673, 32);
            this.checkButton12.Name = "checkButton12";
            this.checkButton12.Size = new System.Drawing.Size(44, 23);
            this.checkButton12.TabIndex = 13;
            this.checkButton12.Text = "02:00";
            this.checkButton12.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton13
            // 
            this.checkButton13.Location = new System.Drawing.Point(623, 32);
            this.checkButton13.Name = "checkButton13";
            this.checkButton13.Size = new System.Drawing.Size(44, 23);
            this.checkButton13.TabIndex = 12;
            this.checkButton13.Text = "01:30";
            this.checkButton13.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton14
            // 
            this.checkButton14.Location = new System.Drawing.Point(573, 32);
            this.checkButton14.Name = "checkButton14";
            this.checkButton14.Size = new System.Drawing.Size(44, 23);
            this.checkButton14.TabIndex = 11;
            this.checkButton14.Text = "01:00";
            this.checkButton14.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton15
            // 
            this.checkButton15.Location = new System.Drawing.Point(523, 32);
            this.checkButton15.Name = "checkButton15";
            this.checkButton15.Size = new System.Drawing.Size(44, 23);
            this.checkButton15.TabIndex = 10;
            this.checkButton15.Text = "00:30";
            this.checkButton15.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton16
            // 
            this.checkButton16.Location = new System.Drawing.Point(473, 32);
            this.checkButton16.Name = "checkButton16";
            this.checkButton16.Size = new System.Drawing.Size(44, 23);
            this.checkButton16.TabIndex = 9;
            this.checkButton16.Text = "00:00";
            this.checkButton16.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton19
            // 
            this.checkButton19.Location = new System.Drawing.Point(723, 61);
            this.checkButton19.Name = "checkButton19";
            this.checkButton19.Size = new System.Drawing.Size(44, 23);
            this.checkButton19.TabIndex = 22;
            this.checkButton19.Text = "02:30";
            this.checkButton19.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton20
            // 
            this.checkButton20.Location = new System.Drawing.Point(673, 61);
            this.checkButton20.Name = "checkButton20";
            this.checkButton20.Size = new System.Drawing.Size(44, 23);
            this.checkButton20.TabIndex = 21;
            this.checkButton20.Text = "02:00";
            this.checkButton20.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton21
            // 
            this.checkButton21.Location = new System.Drawing.Point(623, 61);
            this.checkButton21.Name = "checkButton21";
            this.checkButton21.Size = new System.Drawing.Size(44, 23);
            this.checkButton21.TabIndex = 20;
            this.checkButton21.Text = "01:30";
            this.checkButton21.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton22
            // 
            this.checkButton22.Location = new System.Drawing.Point(573, 61);
            this.checkButton22.Name = "checkButton22";
            this.checkButton22.Size = new System.Drawing.Size(44, 23);
            this.checkButton22.TabIndex = 19;
            this.checkButton22.Text = "01:00";
            this.checkButton22.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton23
            // 
            this.checkButton23.Location = new System.Drawing.Point(523, 61);
            this.checkButton23.Name = "checkButton23";
            this.checkButton23.Size = new System.Drawing.Size(44, 23);
            this.checkButton23.TabIndex = 18;
            this.checkButton23.Text = "00:30";
            this.checkButton23.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton24
            // 
            this.checkButton24.Location = new System.Drawing.Point(473, 61);
            this.checkButton24.Name = "checkButton24";
            this.checkButton24.Size = new System.Drawing.Size(44, 23);
            this.checkButton24.TabIndex = 17;
            this.checkButton24.Text = "00:00";
            this.checkButton24.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton27
            // 
            this.checkButton27.Location = new System.Drawing.Point(723, 90);
            this.checkButton27.Name = "checkButton27";
            this.checkButton27.Size = new System.Drawing.Size(44, 23);
            this.checkButton27.TabIndex = 30;
            this.checkButton27.Text = "02:30";
            this.checkButton27.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton28
            // 
            this.checkButton28.Location = new System.Drawing.Point(673, 90);
            this.checkButton28.Name = "checkButton28";
            this.checkButton28.Size = new System.Drawing.Size(44, 23);
            this.checkButton28.TabIndex = 29;
            this.checkButton28.Text = "02:00";
            this.checkButton28.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton29
            // 
            this.checkButton29.Location = new System.Drawing.Point(623, 90);
            this.checkButton29.Name = "checkButton29";
            this.checkButton29.Size = new System.Drawing.Size(44, 23);
            this.checkButton29.TabIndex = 28;
            this.checkButton29.Text = "01:30";
            this.checkButton29.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton30
            // 
            this.checkButton30.Location = new System.Drawing.Point(573, 90);
            this.checkButton30.Name = "checkButton30";
            this.checkButton30.Size = new System.Drawing.Size(44, 23);
            this.checkButton30.TabIndex = 27;
            this.checkButton30.Text = "01:00";
            this.checkButton30.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton31
            // 
            this.checkButton31.Location = new System.Drawing.Point(523, 90);
            this.checkButton31.Name = "checkButton31";
            this.checkButton31.Size = new System.Drawing.Size(44, 23);
            this.checkButton31.TabIndex = 26;
            this.checkButton31.Text = "00:30";
            this.checkButton31.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton32
            // 
            this.checkButton32.Location = new System.Drawing.Point(473, 90);
            this.checkButton32.Name = "checkButton32";
            this.checkButton32.Size = new System.Drawing.Size(44, 23);
            this.checkButton32.TabIndex = 25;
            this.checkButton32.Text = "00:00";
            this.checkButton32.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton35
            // 
            this.checkButton35.Location = new System.Drawing.Point(723, 119);
            this.checkButton35.Name = "checkButton35";
            this.checkButton35.Size = new System.Drawing.Size(44, 23);
            this.checkButton35.TabIndex = 38;
            this.checkButton35.Text = "02:30";
            this.checkButton35.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton36
            // 
            this.checkButton36.Location = new System.Drawing.Point(673, 119);
            this.checkButton36.Name = "checkButton36";
            this.checkButton36.Size = new System.Drawing.Size(44, 23);
            this.checkButton36.TabIndex = 37;
            this.checkButton36.Text = "02:00";
            this.checkButton36.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton37
            // 
            this.checkButton37.Location = new System.Drawing.Point(623, 119);
            this.checkButton37.Name = "checkButton37";
            this.checkButton37.Size = new System.Drawing.Size(44, 23);
            this.checkButton37.TabIndex = 36;
            this.checkButton37.Text = "01:30";
            this.checkButton37.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton38
            // 
            this.checkButton38.Location = new System.Drawing.Point(573, 119);
            this.checkButton38.Name = "checkButton38";
            this.checkButton38.Size = new System.Drawing.Size(44, 23);
            this.checkButton38.TabIndex = 35;
            this.checkButton38.Text = "01:00";
            this.checkButton38.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton39
            // 
            this.checkButton39.Location = new System.Drawing.Point(523, 119);
            this.checkButton39.Name = "checkButton39";
            this.checkButton39.Size = new System.Drawing.Size(44, 23);
            this.checkButton39.TabIndex = 34;
            this.checkButton39.Text = "00:30";
            this.checkButton39.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton40
            // 
            this.checkButton40.Location = new System.Drawing.Point(473, 119);
            this.checkButton40.Name = "checkButton40";
            this.checkButton40.Size = new System.Drawing.Size(44, 23);
            this.checkButton40.TabIndex = 33;
            this.checkButton40.Text = "00:00";
            this.checkButton40.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton43
            // 
            this.checkButton43.Location = new System.Drawing.Point(723, 148);
            this.checkButton43.Name = "checkButton43";
            this.checkButton43.Size = new System.Drawing.Size(44, 23);
            this.checkButton43.TabIndex = 46;
            this.checkButton43.Text = "02:30";
            this.checkButton43.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton44
            // 
            this.checkButton44.Location = new System.Drawing.Point(673, 148);
            this.checkButton44.Name = "checkButton44";
            this.checkButton44.Size = new System.Drawing.Size(44, 23);
            this.checkButton44.TabIndex = 45;
            this.checkButton44.Text = "02:00";
            this.checkButton44.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton45
            // 
            this.checkButton45.Location = new System.Drawing.Point(623, 148);
            this.checkButton45.Name = "checkButton45";
            this.checkButton45.Size = new System.Drawing.Size(44, 23);
            this.checkButton45.TabIndex = 44;
            this.checkButton45.Text = "01:30";
            this.checkButton45.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton46
            // 
            this.checkButton46.Location = new System.Drawing.Point(573, 148);
            this.checkButton46.Name = "checkButton46";
            this.checkButton46.Size = new System.Drawing.Size(44, 23);
            this.checkButton46.TabIndex = 43;
            this.checkButton46.Text = "01:00";
            this.checkButton46.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton47
            // 
            this.checkButton47.Location = new System.Drawing.Point(523, 148);
            this.checkButton47.Name = "checkButton47";
            this.checkButton47.Size = new System.Drawing.Size(44, 23);
            this.checkButton47.TabIndex = 42;
            this.checkButton47.Text = "00:30";
            this.checkButton47.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton48
            // 
            this.checkButton48.Location = new System.Drawing.Point(473, 148);
            this.checkButton48.Name = "checkButton48";
            this.checkButton48.Size = new System.Drawing.Size(44, 23);
            this.checkButton48.TabIndex = 41;
            this.checkButton48.Text = "00:00";
            this.checkButton48.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton51
            // 
            this.checkButton51.Location = new System.Drawing.Point(723, 177);
            this.checkButton51.Name = "checkButton51";
            this.checkButton51.Size = new System.Drawing.Size(44, 23);
            this.checkButton51.TabIndex = 54;
            this.checkButton51.Text = "02:30";
            this.checkButton51.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton52
            // 
            this.checkButton52.Location = new System.Drawing.Point(673, 177);
            this.checkButton52.Name = "checkButton52";
            this.checkButton52.Size = new System.Drawing.Size(44, 23);
            this.checkButton52.TabIndex = 53;
            this.checkButton52.Text = "02:00";
            this.checkButton52.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton53
            // 
            this.checkButton53.Location = new System.Drawing.Point(623, 177);
            this.checkButton53.Name = "checkButton53";
            this.checkButton53.Size = new System.Drawing.Size(44, 23);
            this.checkButton53.TabIndex = 52;
            this.checkButton53.Text = "01:30";
            this.checkButton53.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton54
            // 
            this.checkButton54.Location = new System.Drawing.Point(573, 177);
            this.checkButton54.Name = "checkButton54";
            this.checkButton54.Size = new System.Drawing.Size(44, 23);
            this.checkButton54.TabIndex = 51;
            this.checkButton54.Text = "01:00";
            this.checkButton54.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton55
            // 
            this.checkButton55.Location = new System.Drawing.Point(523, 177);
            this.checkButton55.Name = "checkButton55";
            this.checkButton55.Size = new System.Drawing.Size(44, 23);
            this.checkButton55.TabIndex = 50;
            this.checkButton55.Text = "00:30";
            this.checkButton55.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton56
            // 
            this.checkButton56.Location = new System.Drawing.Point(473, 177);
            this.checkButton56.Name = "checkButton56";
            this.checkButton56.Size = new System.Drawing.Size(44, 23);
            this.checkButton56.TabIndex = 49;
            this.checkButton56.Text = "00:00";
            this.checkButton56.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton59
            // 
            this.checkButton59.Location = new System.Drawing.Point(723, 207);
            this.checkButton59.Name = "checkButton59";
            this.checkButton59.Size = new System.Drawing.Size(44, 23);
            this.checkButton59.TabIndex = 62;
            this.checkButton59.Text = "02:30";
            this.checkButton59.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton60
            // 
            this.checkButton60.Location = new System.Drawing.Point(673, 207);
            this.checkButton60.Name = "checkButton60";
            this.checkButton60.Size = new System.Drawing.Size(44, 23);
            this.checkButton60.TabIndex = 61;
            this.checkButton60.Text = "02:00";
            this.checkButton60.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton61
            // 
            this.checkButton61.Location = new System.Drawing.Point(623, 207);
            this.checkButton61.Name = "checkButton61";
            this.checkButton61.Size = new System.Drawing.Size(44, 23);
            this.checkButton61.TabIndex = 60;
            this.checkButton61.Text = "01:30";
            this.checkButton61.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton62
            // 
            this.checkButton62.Location = new System.Drawing.Point(573, 207);
            this.checkButton62.Name = "checkButton62";
            this.checkButton62.Size = new System.Drawing.Size(44, 23);
            this.checkButton62.TabIndex = 59;
            this.checkButton62.Text = "01:00";
            this.checkButton62.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton63
            // 
            this.checkButton63.Location = new System.Drawing.Point(523, 207);
            this.checkButton63.Name = "checkButton63";
            this.checkButton63.Size = new System.Drawing.Size(44, 23);
            this.checkButton63.TabIndex = 58;
            this.checkButton63.Text = "00:30";
            this.checkButton63.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // checkButton64
            // 
            this.checkButton64.Location = new System.Drawing.Point(473, 207);
            this.checkButton64.Name = "checkButton64";
            this.checkButton64.Size = new System.Drawing.Size(44, 23);
            this.checkButton64.TabIndex = 57;
            this.checkButton64.Text = "00:00";
            this.checkButton64.CheckedChanged += new System.EventHandler(this.checkButton1_CheckedChanged);
            // 
            // DateTimePickerPopup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkButton59);
            this.Controls.Add(this.checkButton60);
            this.Controls.Add(this.checkButton61);
            this.Controls.Add(this.checkButton62);
            this.Controls.Add(this.checkButton63);
            this.Controls.Add(this.checkButton64);
            this.Controls.Add(this.checkButton51);
            this.Controls.Add(this.checkButton52);
            this.Controls.Add(this.checkButton53);
            this.Controls.Add(this.checkButton54);
            this.Controls.Add(this.checkButton55);
            this.Controls.Add(this.checkButton56);
            this.Controls.Add(this.checkButton43);
            this.Controls.Add(this.checkButton44);
            this.Controls.Add(this.checkButton45);
            this.Controls.Add(this.checkButton46);
            this.Controls.Add(this.checkButton47);
            this.Controls.Add(this.checkButton48);
            this.Controls.Add(this.checkButton35);
            this.Controls.Add(this.checkButton36);
            this.Controls.Add(this.checkButton37);
            this.Controls.Add(this.checkButton38);
            this.Controls.Add(this.checkButton39);
            this.Controls.Add(this.checkButton40);
            this.Controls.Add(this.checkButton27);
            this.Controls.Add(this.checkButton28);
            this.Controls.Add(this.checkButton29);
            this.Controls.Add(this.checkButton30);
            this.Controls.Add(this.checkButton31);
            this.Controls.Add(this.checkButton32);
            this.Controls.Add(this.checkButton19);
            this.Controls.Add(this.checkButton20);
            this.Controls.Add(this.checkButton21);
            this.Controls.Add(this.checkButton22);
            this.Controls.Add(this.checkButton23);
            this.Controls.Add(this.checkButton24);
            this.Controls.Add(this.checkButton11);
            this.Controls.Add(this.checkButton12);
            this.Controls.Add(this.checkButton13);
            this.Controls.Add(this.checkButton14);
            this.Controls.Add(this.checkButton15);
            this.Controls.Add(this.checkButton16);
            this.Controls.Add(this.checkButton6);
            this.Controls.Add(this.checkButton5);
            this.Controls.Add(this.checkButton4);
            this.Controls.Add(this.checkButton3);
            this.Controls.Add(this.checkButton2);
            this.Controls.Add(this.checkButton1);
            this.Controls.Add(this.calendarControl1);
            this.Name = "DateTimePickerPopup";
            this.Size = new System.Drawing.Size(808, 235);
            ((System.ComponentModel.ISupportInitialize)(this.calendarControl1.CalendarTimeProperties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.Controls.CalendarControl calendarControl1;
        private DevExpress.XtraEditors.CheckButton checkButton1;
        private DevExpress.XtraEditors.CheckButton checkButton2;
        private DevExpress.XtraEditors.CheckButton checkButton3;
        private DevExpress.XtraEditors.CheckButton checkButton4;
        private DevExpress.XtraEditors.CheckButton checkButton5;
        private DevExpress.XtraEditors.CheckButton checkButton6;
        private DevExpress.XtraEditors.CheckButton checkButton11;
        private DevExpress.XtraEditors.CheckButton checkButton12;
        private DevExpress.XtraEditors.CheckButton checkButton13;
        private DevExpress.XtraEditors.CheckButton checkButton14;
        private DevExpress.XtraEditors.CheckButton checkButton15;
        private DevExpress.XtraEditors.CheckButton checkButton16;
        private DevExpress.XtraEditors.CheckButton checkButton19;
        private DevExpress.XtraEditors.CheckButton checkButton20;
        private DevExpress.XtraEditors.CheckButton checkButton21;
        private DevExpress.XtraEditors.CheckButton checkButton22;
        private DevExpress.XtraEditors.CheckButton checkButton23;
        private DevExpress.XtraEditors.CheckButton checkButton24;
        private DevExpress.XtraEditors.CheckButton checkButton27;
        private DevExpress.XtraEditors.CheckButton checkButton28;
        private DevExpress.XtraEditors.CheckButton checkButton29;
        private DevExpress.XtraEditors.CheckButton checkButton30;
        private DevExpress.XtraEditors.CheckButton checkButton31;
        private DevExpress.XtraEditors.CheckButton checkButton32;
        private DevExpress.XtraEditors.CheckButton checkButton35;
        private DevExpress.XtraEditors.CheckButton checkButton36;
        private DevExpress.XtraEditors.CheckButton checkButton37;
        private DevExpress.XtraEditors.CheckButton checkButton38;
        private DevExpress.XtraEditors.CheckButton checkButton39;
        private DevExpress.XtraEditors.CheckButton checkButton40;
        private DevExpress.XtraEditors.CheckButton checkButton43;
        private DevExpress.XtraEditors.CheckButton checkButton44;
        private DevExpress.XtraEditors.CheckButton checkButton45;
        private DevExpress.XtraEditors.CheckButton checkButton46;
        private DevExpress.XtraEditors.CheckButton checkButton47;
        private DevExpress.XtraEditors.CheckButton checkButton48;
        private DevExpress.XtraEditors.CheckButton checkButton51;
        private DevExpress.XtraEditors.CheckButton checkButton52;
        private DevExpress.XtraEditors.CheckButton checkButton53;
        private DevExpress.XtraEditors.CheckButton checkButton54;
        private DevExpress.XtraEditors.CheckButton checkButton55;
        private DevExpress.XtraEditors.CheckButton checkButton56;
        private DevExpress.XtraEditors.CheckButton checkButton59;
        private DevExpress.XtraEditors.CheckButton checkButton60;
        private DevExpress.XtraEditors.CheckButton checkButton61;
        private DevExpress.XtraEditors.CheckButton checkButton62;
        private DevExpress.XtraEditors.CheckButton checkButton63;
        private DevExpress.XtraEditors.CheckButton checkButton64;
    }
}
