// Functions the Blazor components call through IJSRuntime.

// The app's assembly name contains a no-break space.
const ASSEMBLY = 'Al-Bratanor\u00A0Nashr';

const ISTEAZA = 'أَعُوذُ بِٱللَّهِ مِنَ ٱلشَّيْطَٰنِ ٱلرَّجِيمِ';
const BASMALA = 'بِسْمِ ٱللَّهِ ٱلرَّحْمَٰنِ ٱلرَّحِيمِ';
const QAL = 'قَالَ تَعَالَىٰ:';

function showBootStrapModal(selector) {
    const el = document.querySelector(selector);
    if (el) bootstrap.Modal.getOrCreateInstance(el).show();
}

function hideBootStrapModal(selector) {
    const el = document.querySelector(selector);
    if (el) bootstrap.Modal.getOrCreateInstance(el).hide();
}

async function loadFonts() {
    const bar = document.getElementById('fontloadercounter');
    const setProgress = percent => {
        if (!bar) return;
        bar.style.width = percent + '%';
        bar.textContent = percent + '%';
        bar.setAttribute('aria-valuenow', percent);
    };
    const faces = Array.from(document.fonts);
    let done = 0;
    setProgress(0);
    // Missing local fonts reject; they count as finished.
    await Promise.all(faces.map(face => face.load().catch(() => null).then(() => {
        done++;
        setProgress(Math.round(done * 100 / faces.length));
    })));
    await document.fonts.ready;
    setProgress(100);
}

// Keep the text selection when the reader's buttons are pressed.
document.addEventListener('mousedown', e => {
    if (e.target.closest && e.target.closest('.page-item')) e.preventDefault();
});

async function copyText() {
    const selection = window.getSelection();
    if (!selection || selection.rangeCount === 0 || selection.isCollapsed) return;
    const ids = [];
    document.querySelectorAll('.quran span[id^="w"]').forEach(span => {
        if (selection.containsNode(span, true)) ids.push(parseInt(span.id.substring(1), 10));
    });
    if (ids.length === 0) return;
    const model = await DotNet.invokeMethodAsync(ASSEMBLY, 'ParseCopiedQuran', ids);
    await copyModel(model);
}

async function SelectCopyRange(model) {
    await copyModel(model);
}

async function copyModel(model) {
    const settings = await DotNet.invokeMethodAsync(ASSEMBLY, 'LoadSettings') || {};
    const root = formatCopy(model, settings);
    await writeClipboard(root.outerHTML, plainText(root));
}

function styledSpan(css, content) {
    const span = document.createElement('span');
    Object.assign(span.style, css);
    if (content !== undefined) span.textContent = content;
    return span;
}

function attributionText(m, type) {
    const a = m.minSuraMinAyanum;
    if (!m.maxSuraNum || m.maxSuraNum === m.minSuraNum) {
        const b = m.minSuraMaxAyanum;
        const single = b == null || a === b;
        const range = single ? `${a}` : `${a}-${b}`;
        if (type === 'short') return `[${m.minSuraName}: ${range}]`;
        return `[سورة ${m.minSuraName}، ${single ? 'الآية' : 'الآيات'} ${range}]`;
    }
    if (type === 'short') return `[${m.minSuraName}: ${a} - ${m.maxSuraName}: ${m.maxSuraMaxAyanum}]`;
    return `[سورة ${m.minSuraName}، الآية ${a} - سورة ${m.maxSuraName}، الآية ${m.maxSuraMaxAyanum}]`;
}

function formatCopy(model, s) {
    const suffix = s.fontSuffix || '';
    const emFont = `'Bratanor_EM${suffix}'`;
    const root = document.createElement('div');
    root.setAttribute('dir', 'rtl');

    const text = styledSpan({
        fontFamily: emFont,
        fontSize: s.fontSize ? s.fontSize + 'pt' : '',
        color: s.fontColor || '',
        fontWeight: s.fontType === 'bold' ? 'bold' : ''
    });
    const body = document.createElement('span');
    body.innerHTML = model.copy || '';

    body.querySelectorAll('span[class*="quran_font_"]').forEach(span => {
        const page = span.className.match(/quran_font_(\d+)/);
        if (page) span.style.fontFamily = `'Bratanor_P${page[1]}${suffix}'`;
    });
    body.querySelectorAll('span.star:not([style])').forEach(span => { span.style.color = s.starColor; });
    body.querySelectorAll('span.sajda:not([style])').forEach(span => { span.style.color = s.sajdaColor; });
    body.querySelectorAll('span.besm').forEach(marker => {
        // The basmala keeps the text font even inside a page-font span.
        marker.replaceWith(document.createElement('br'),
            styledSpan({ fontFamily: emFont }, BASMALA), document.createElement('br'));
    });

    const additions = [[s.hasIsteaza, ISTEAZA], [s.hasBasmala, BASMALA], [s.hasQal, QAL]];
    additions.forEach(([on, words]) => {
        if (on) text.append(words, document.createElement('br'));
    });

    const brackets = s.hasBrackets && s.brackets ? Array.from(s.brackets) : null;
    if (brackets) text.append(styledSpan({ color: s.bracketsColor || '' }, brackets[0]));
    text.append(body);
    if (brackets) text.append(styledSpan({ color: s.bracketsColor || '' }, brackets[1] || ''));
    root.append(text);

    if (s.attributionType && s.attributionType !== 'none') {
        root.append(' ', styledSpan({
            fontFamily: s.attributionFont || '',
            fontSize: s.attributionFontSize ? s.attributionFontSize + 'pt' : '',
            color: s.attributionColor || ''
        }, attributionText(model, s.attributionType)));
    }
    return root;
}

function plainText(root) {
    const copy = root.cloneNode(true);
    copy.querySelectorAll('br').forEach(br => br.replaceWith('\n'));
    return copy.textContent;
}

async function writeClipboard(html, text) {
    try {
        await navigator.clipboard.write([new ClipboardItem({
            'text/html': new Blob([html], { type: 'text/html' }),
            'text/plain': new Blob([text], { type: 'text/plain' })
        })]);
    } catch (e) {
        const onCopy = ev => {
            ev.clipboardData.setData('text/html', html);
            ev.clipboardData.setData('text/plain', text);
            ev.preventDefault();
        };
        document.addEventListener('copy', onCopy, { once: true });
        document.execCommand('copy');
        document.removeEventListener('copy', onCopy);
    }
}
