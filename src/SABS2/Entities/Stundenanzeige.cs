/*
 * One lesson cell of a Tagesabsenz: the text shown in it and its colour.
 */
using System.Drawing;

namespace SABS2.Entities
{
    public class Stundenanzeige
    {
        public Stundenanzeige(string text, Color farbe)
        {
            Text = text;
            Farbe = farbe;
        }

        public string Text { get; set; }
        public Color Farbe { get; set; }
    }
}
