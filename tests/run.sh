#!/usr/bin/env bash
# Builds the stand-in and both programs, then runs talmenia.exe and melmevan.exe as processes, each
# in a copy of its output folder, on documents made here.
cd "$(dirname "$0")/.." || exit 2
gcc -shared -fPIC -o stubs/ole32/libole32.so stubs/ole32/ole32.c || exit 2
for p in 001_talmenia/src/talmenia 002_Globals1/src/talmenia; do
    dotnet build -c Release -nologo -v q "$p" || exit 2
done
export MONO_IOMAP=all MONO_REGISTRY_PATH=$PWD/stubs/registry LD_LIBRARY_PATH=$PWD/stubs/ole32

pass=0 fail=0
check() {
    if [ "$2" == "$3" ]; then pass=$((pass + 1)); else
        fail=$((fail + 1)); printf 'FAIL: %s\n--- expected:\n%s\n--- got:\n%s\n' "$1" "$3" "$2"
    fi
}
W=$(mktemp -d) && trap 'rm -rf "$W"' EXIT
T=$W/talmenia M=$W/melmevan
cp -r 001_talmenia/src/talmenia/bin/Release/net48 "$T"
cp -r 002_Globals1/src/talmenia/bin/Release/net48 "$M"
printf 'first line\nsecond line\n' > "$W/a.txt"
cp tests/hello.pdf "$W/h.pdf"
echo text > "$W/c.xyz"
TXT_FILTER='libole32.so;{79CB8356-E019-4493-910C-EC95A757B8C2};'
PDF_FILTER='libole32.so;{EA87FCE4-FF81-47C7-9796-A7B37D998124};'

# talmenia: one pass with job line $1 (none when empty); prints its output, exit code and the
# marker if it stays.
talmenia() {
    [ -n "$1" ] && echo "$1" > "$T/pdf2.txt"
    xvfb-run -a mono "$T/talmenia.exe" 2> /dev/null
    echo "exit $?"
    [ -e "$T/talmeniarunning.txt" ] && echo marker
}
check "talmenia reads a .txt document into the named output file" \
    "$(talmenia "$W/a.txt|x|$W/out.txt"; cat "$W/out.txt")" \
    "exit 0"$'\n'"$W/a.txt||first line"$'\nsecond line\n~~~~~!'
check "talmenia reads a .pdf document" \
    "$(talmenia "$W/h.pdf|x|$W/pdf.txt"; cat "$W/pdf.txt")" \
    "exit 0"$'\n'"$W/h.pdf||Hello PDF"$'\n\n\f~~~~~!'
check "talmenia appends to pdfinfox.txt; no filter, a document it can't load, or an empty pdf2.txt, reads as Unable to Read File" \
    "$(talmenia "$W/a.txt|x"; talmenia "$W/c.xyz|x"; talmenia "$W/gone.txt"; : > "$T/pdf2.txt"; talmenia ""; cat "$T/pdfinfox.txt")" \
    $'exit 0\nexit 0\nexit 0\nexit 0\n'"$W/a.txt||first line"$'\nsecond line\n~~~~~!\n'"$W/c.xyz||Unable to Read File~~~~~!"$'\n'"$W/gone.txt||Unable to Read File~~~~~!"$'\n||Unable to Read File~~~~~!'
rm "$T/pdf2.txt" "$T/pdfinfox.txt"
check "talmenia without pdf2.txt exits, writes nothing and leaves its marker" \
    "$(talmenia ""; ls "$T" | grep -c pdf)" $'exit 0\nmarker\n0'

# melmevan: one pass with job line $1; prints its output, exit code and both result files.
melmevan() {
    echo -n "$1" > "$M/pdf2.txt"
    mono "$M/melmevan.exe" 2>&1
    echo "exit $?"
    cat "$M/dllname.txt" "$M/dllpclass.txt" | tr '\n' ';'
}
check "melmevan reports the .txt filter" "$(melmevan "$W/a.txt|x|y")" "exit 0"$'\n'"$TXT_FILTER"
check "melmevan reports the .pdf filter through its ProgID, replacing both files" \
    "$(melmevan "$W/h.pdf|x|y" > /dev/null; melmevan "$W/h.pdf|x|y")" "exit 0"$'\n'"$PDF_FILTER"
check "melmevan with no filter, no extension or an empty pdf2.txt writes an empty line to each file" \
    "$(melmevan "$W/c.xyz|x|y"; melmevan "$W/a|x|y"; melmevan "")" $'exit 0\n;;exit 0\n;;exit 0\n;;'

echo "$pass passed, $fail failed"
[ "$fail" -eq 0 ]
