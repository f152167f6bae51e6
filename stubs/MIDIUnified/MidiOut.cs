// Stand-in for ForieroEngine.MIDIUnified.MidiOut (the MIDI Unified plug-in): it makes the short messages and raises them; no synth is here.
namespace ForieroEngine.MIDIUnified
{
    public static class MidiOut
    {
        public static event ShortMessageEventHandler ShortMessageEvent;

        public static void NoteOn(int note, int volume, int channel)
        {
            ShortMessageEvent?.Invoke(0x90 + channel, note, volume);
        }

        public static void NoteOff(int note, int channel)
        {
            ShortMessageEvent?.Invoke(0x80 + channel, note, 0);
        }
    }
}
